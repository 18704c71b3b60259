namespace TellaDor.Services.VR
{
    /// <summary>
    /// The headset for the whole run: whether the program runs in VR.
    /// </summary>
    public interface IGlobalVRService : IService
    {
        void GlobalInitialization();

        bool IsVR();

        bool UsesLeapMotion();

        void SetDebugCenter(UnityEngine.Transform parent);

        void LoadCalibration();

        void LoadCalibration(string vehicle);
    }
}
