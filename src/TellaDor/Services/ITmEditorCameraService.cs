namespace TellaDor.Services
{
    /// <summary>
    /// The Training Manager editor's camera service, as the editor's other services know it.
    /// </summary>
    public interface ITmEditorCameraService
    {
    }
}
