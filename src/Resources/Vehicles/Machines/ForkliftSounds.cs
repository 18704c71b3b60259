/*
 * Builds the forklift's sound resource from four audio manager types passed to MachineSounds:
 * vehicle and fork collision, engine and fork.
 */
using UnityEngine;
using TellaDor.Services.Audio.Managers;

/// <summary>
/// The forklift's sounds.
/// </summary>
[ResourceAsset("Vehicles/ForkliftSounds")]
public class ForkliftSounds : MachineSounds
{
    public ForkliftSounds() : base(typeof(AGXVehicleCollisionAudioManager), typeof(AGXForkCollisionAudioManager), typeof(MachineryEngineAudioManager),
        typeof(ForkAudioManager))
    {
    }
}
