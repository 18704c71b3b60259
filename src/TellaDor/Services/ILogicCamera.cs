/*
 * A logic camera with its perception controller, environment cameras, root GameObject and setting.
 * It has setters for breathalyzer and tiredness levels, and each has a variant that takes a
 * next-level flag.
 */
using Perception;
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    public interface ILogicCamera
    {
        ICameraPerceptionController PerceptionController { get; }

        Camera[] EnvironmentCameras { get; }

        GameObject CameraGameObject { get; }

        LogicCameraSetting Setting { get; }

        void ApplyBreathalyerLevel(BreathalyzerLevel level);

        void ApplyTirednessLevel(TirednessLevel level);

        void ApplyNextBreathalyerLevel(bool nextLevel);

        void ApplyNextTirednessLevel(bool nextLevel);
    }
}
