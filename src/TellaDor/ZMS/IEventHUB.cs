namespace TellaDor.ZMS
{
    /// <summary>
    /// The hub through which HUD widgets publish what they show.
    /// </summary>
    public interface IEventHUB
    {
    }

    public class EventHUB : IEventHUB
    {
    }
}
