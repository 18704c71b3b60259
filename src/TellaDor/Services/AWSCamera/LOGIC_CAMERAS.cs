/*
 * Keys for camera settings; PI and PO each have a driving variant and an external variant.
 */
namespace TellaDor.Services.AWSCamera
{
    public enum LOGIC_CAMERAS
    {
        MAIN,
        EXTERNAL,
        VR,
        OTHER,
        PI,
        PI_EXTERNAL,
        PO,
        PO_EXTERNAL
    }
}
