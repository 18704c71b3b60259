namespace TellaDor.Fidelity
{
    /// <summary>
    /// How closely an exercise reproduces the vehicle.
    /// </summary>
    public enum FidelityLevel
    {
        Low,
        High
    }
}
