/*
 * Fixed integer ids for the camera and glasses actions, consecutive from 120 to 133. Nothing here
 * maps them, so each must stay equal to the id the input map gives that action and distinct from
 * the others.
 */
namespace TellaDor.Services
{
    /// <summary>
    /// The camera input actions' ids in the input map.
    /// </summary>
    public static class ButtonCode
    {
        public const int CAM_BTN_DRIVING = 120;
        public const int CAM_BTN_EXTERNAL = 121;
        public const int CAM_BTN_TRAFFIC = 122;
        public const int CAM_BTN_ENVIRONMENT = 123;
        public const int CAM_BTN_CINEMATIC = 124;
        public const int OPEN_CAMERA_CONFIG = 125;
        public const int GLASSES_CHANGE_CAM_1 = 126;
        public const int GLASSES_CHANGE_CAM_2 = 127;
        public const int GLASSES_CHANGE_CAM_3 = 128;
        public const int GLASSES_CHANGE_CAM_4 = 129;
        public const int GLASSES_CHANGE_CAM_5 = 130;
        public const int GLASSES_CHANGE_CAM_6 = 131;
        public const int GLASSES_CHANGE_CAM_7 = 132;
        public const int GLASSES_CHANGE_CAM_8 = 133;
    }
}
