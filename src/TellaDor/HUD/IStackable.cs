namespace TellaDor.HUD
{
    /// <summary>
    /// Something in the GUI stack: GoBack when another is shown over it, GoFront when it is on top
    /// again.
    /// </summary>
    public interface IStackable
    {
        void GoBack();

        void GoFront();
    }
}
