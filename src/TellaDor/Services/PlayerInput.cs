namespace TellaDor.Services
{
    /// <summary>
    /// The input manager's players, by the way the product is driven.
    /// </summary>
    public enum PlayerInput
    {
        Automotive,
        AutomotiveSB,
        EventsSIM,
        EventsSIMSB,
        OnlyBabel,
        OnlyBabelSB
    }
}
