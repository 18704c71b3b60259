using System.Reflection;
using TellaDor.Configuration;
using TellaDor.Services.Audio.Managers;
using UnityEngine;
using Zenject;

/// <summary>
/// The car's audio managers: engine, gears, horn, blinkers, parking sensor, belt, breakdowns,
/// weather and tunnels, camera and movement; in a product for Mexico (Country MX) the wrong gear's
/// grind is Mexico's, which lets a clutchless shift into second and up within its rpm band pass.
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
        if (ProjectContext.Instance.Container.Resolve<IConfiguration>().Country == "MX")
        {
            gameObject.AddComponent<WrongGearMXAudioManager>();
        }
        else
        {
            gameObject.AddComponent<WrongGearAudioManager>();
        }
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
