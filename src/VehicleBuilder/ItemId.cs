namespace VehicleBuilder
{
    /// <summary>
    /// Slots of a vehicle record's values that are read by name.
    /// </summary>
    public enum ItemId
    {
        SerializedSettings = 1,
        IsBus = 2
    }
}
