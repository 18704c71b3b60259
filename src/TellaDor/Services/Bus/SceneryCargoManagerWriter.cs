namespace TellaDor.Services.Bus
{
    /// <summary>
    /// The material unloaded in a mining exercise, where the mining operations run (the fake
    /// service has no cargo manager).
    /// </summary>
    public static class SceneryCargoManagerWriter
    {
        public static IBusWriter Create(IDataBusService bus, IMiningOperationsService miningOperations)
        {
            var cargo = ObjectUtil.IsNull(miningOperations) ? null : miningOperations.GetCargoManager();
            if (ObjectUtil.IsNull(cargo))
            {
                return null;
            }
            return new SourceWriter(bus,
                new[] { DataBusKey.SandUnloadedOnGround, DataBusKey.SandUnloadedOnDumper, DataBusKey.RocksUnloadedOnGround, DataBusKey.RocksUnloadedOnDumper, DataBusKey.MaterialUnloadedOnCrusher },
                () => cargo.SandUnloadedOnGround, () => cargo.SandUnloadedOnDumper, () => cargo.RocksUnloadedOnGround, () => cargo.RocksUnloadedOnDumper, () => cargo.MaterialUnloadedOnCrusher);
        }
    }
}
