namespace TellaDor.Services.VR
{
    /// <summary>
    /// The headset for the whole run: whether the program runs in VR.
    /// </summary>
    public interface IGlobalVRService : IService
    {
        bool IsVR();
    }
}
