namespace TellaDor.HUD
{
    /// <summary>
    /// A message for the HUD: its text, the icon shown with it ("icon:name", "anim:key" or a sprite
    /// name) and the seconds after which it hides (0 or less: the panel's own time).
    /// </summary>
    public interface IHUDMessage
    {
        string message { get; set; }

        string icon { get; set; }

        float hideAt { get; set; }
    }
}
