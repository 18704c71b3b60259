namespace VehicleDatabase.DataModel
{
    /// <summary>
    /// The menu keys of the user vehicles.
    /// </summary>
    public static class MenuKey
    {
        public static readonly string Car = "Car";
    }
}
