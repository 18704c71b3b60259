/*
 * Carries the spawn point index for one button; it defaults to 1.
 */
namespace TellaDor.HUD
{
    public class HDES_PI_SpawnValue : AbstractHComponentDescriptor
    {
        public int SpawnPointIndex = 1;
    }
}
