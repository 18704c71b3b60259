namespace TellaDor.Networking.Message
{
    /// <summary>
    /// The views an instructor's camera button switches to.
    /// </summary>
    public enum CAMERA_TYPES
    {
        FREE_CAMERA,
        DRIVING_CAMERA,
        EXTERNAL_CAMERA
    }
}
