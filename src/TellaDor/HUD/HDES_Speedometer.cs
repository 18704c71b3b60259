/*
 * Speedometer descriptor that adds nothing to HDES_Dashboard; ProjectInstaller maps it to
 * HCOM_SpeedometerHandler.
 */
namespace TellaDor.HUD
{
    public class HDES_Speedometer : HDES_Dashboard
    {
    }
}
