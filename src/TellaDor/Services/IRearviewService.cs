using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The cameras of the main vehicle's rear-view mirrors.
    /// </summary>
    public interface IRearviewService
    {
        Camera[] GetRearviewCameras();
    }
}
