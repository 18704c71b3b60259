/*
 * Plain settings for a sprite animation: the sprite name prefix, a min and max value, and seconds
 * per frame.
 */
namespace TellaDor.HUD
{
    public class AnimDefinition : IAnimDefinition
    {
        public string spritePrefix { get; set; }

        public int minValue { get; set; }

        public int maxValue { get; set; }

        public float frameSeconds { get; set; }
    }
}
