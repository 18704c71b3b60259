namespace TellaDor.Services
{
    /// <summary>
    /// The keyboard map layouts: driving with the keys, or typing text (no key drives the vehicle).
    /// </summary>
    public enum KeyboarMode
    {
        Driving,
        Typing
    }
}
