/*
 * Clutch pedal descriptor; it inherits every field from the pedal base class.
 */
namespace TellaDor.HUD
{
    public class HDES_ClutchDescriptor : HDES_PedalDescriptor
    {
    }
}
