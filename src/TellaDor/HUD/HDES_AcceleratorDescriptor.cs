/*
 * Pedal descriptor for the accelerator, taking every field from the pedal base.
 */
namespace TellaDor.HUD
{
    public class HDES_AcceleratorDescriptor : HDES_PedalDescriptor
    {

    }
}
