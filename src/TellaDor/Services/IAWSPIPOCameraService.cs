namespace TellaDor.Services
{
    /// <summary>
    /// The instructor's and observer's cameras.
    /// </summary>
    public interface IAWSPIPOCameraService
    {
        ILogicCamera PICamera { get; }

        ILogicCamera POLogicCamera { get; }

        event TellaDor.Services.AWSCamera.CameraPivotChanged OnCameraPivotChanged;
    }
}
