namespace TellaDor.HUD
{
    /// <summary>
    /// An icon animation: the sprites named prefix + minValue … prefix + maxValue, shown
    /// frameSeconds each.
    /// </summary>
    public interface IAnimDefinition
    {
        string spritePrefix { get; }

        int minValue { get; }

        int maxValue { get; }

        float frameSeconds { get; }
    }
}
