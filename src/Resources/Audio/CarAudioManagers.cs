using System.Reflection;
using TellaDor.Services.Audio.Managers;
using UnityEngine;

/// <summary>
/// The car's audio managers: engine, gears, horn, blinkers, parking sensor, belt, breakdowns,
/// weather and tunnels, camera and movement.
/// </summary>
[ResourceAsset("Audio/CarAudioManagers")]
public class CarAudioManagers : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("CarAudioManagers");
        gameObject.AddComponent<MotorAudioManager>().ReverseGear = -1;
        gameObject.AddComponent<ExcavatorEngineAudioManager>();
        gameObject.AddComponent<GearAudioManager>();
        gameObject.AddComponent<WrongGearAudioManager>();
        gameObject.AddComponent<HornAudioManager>();
        gameObject.AddComponent<BlinkersAudioManager>();
        gameObject.AddComponent<ParkingSensorAudioManager>();
        gameObject.AddComponent<BeltAudioManager>();
        gameObject.AddComponent<ErrorPanelAudioManager>();
        gameObject.AddComponent<ExpansionJointAudioManager>();
        gameObject.AddComponent<EnvironmentAudioManager>();
        gameObject.AddComponent<CameraAudioManager>();
        var movement = gameObject.AddComponent<MovementAudioManager>();
        typeof(MovementAudioManager).GetField("type", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(movement, MovementAudioManager.VehicleMovementType.Car);
        return gameObject;
    }
}
