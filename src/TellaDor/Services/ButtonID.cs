namespace TellaDor.Services
{
    /// <summary>
    /// Input action ids the services subscribe to.
    /// </summary>
    public static class ButtonID
    {
        public const int SIM_SIREN = 35;
    }
}
