namespace TellaDor
{
    /// <summary>
    /// The kind of cargo a vehicle carries or unloads; carried by its int value.
    /// </summary>
    public enum CargoType
    {
        Sand,
        Rocks
    }
}
