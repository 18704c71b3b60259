namespace TellaDor.Util
{
    /// <summary>
    /// Where a button sits in a group, which picks its sprites.
    /// </summary>
    public enum BUTTON_POSITION_SPRITE
    {
        ALONE,
        FIRST,
        CENTER,
        LAST
    }
}
