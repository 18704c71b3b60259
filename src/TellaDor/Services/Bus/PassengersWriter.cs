namespace TellaDor.Services.Bus
{
    /// <summary>
    /// The stops the bus passengers ask for, where there are passengers.
    /// </summary>
    public static class PassengersWriter
    {
        public static IBusWriter Create(IDataBusService bus, IPassengersService passengers)
        {
            if (ObjectUtil.IsNull(passengers))
            {
                return null;
            }
            return new SourceWriter(bus, new[] { DataBusKey.StopRequestedByCommon, DataBusKey.StopRequestedByHandicapped },
                () => passengers.StopRequestedByCommon, () => passengers.StopRequestedByHandicapped);
        }
    }
}
