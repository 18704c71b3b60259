namespace MojoSharp.SmartObjects
{
    /// <summary>
    /// The smart object of a free route's character, carrying the route's scripts.
    /// </summary>
    public class SmartFreeRoute : SmartObject
    {
    }
}
