using TellaDor.Services.EnvironmentService;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The kind of vegetation a country has.
    /// </summary>
    public class VegetationLocalizationSetting : ScriptableObject
    {
        public EnvironmentParams.TVegetation VegetationType;
    }

    public interface IVegetationService : ISceneService
    {
        void AddCamera(Camera camera);

        void RemoveCamera(Camera camera);
    }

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
