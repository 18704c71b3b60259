namespace MojoSharp.SmartObjects
{
    /// <summary>
    /// A placed asset that exercise scripts can act on.
    /// </summary>
    public class SmartAsset : SmartObject
    {
    }
}
