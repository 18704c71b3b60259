/*
 * Builds the wheel loader's sound resource from four audio manager types passed to MachineSounds:
 * collision, sand, engine and rolling.
 */
using UnityEngine;
using TellaDor.Services.Audio.Managers;

/// <summary>
/// The wheel loader's sounds.
/// </summary>
[ResourceAsset("Vehicles/LoaderSounds")]
public class LoaderSounds : MachineSounds
{
    public LoaderSounds() : base(typeof(AGXVehicleCollisionAudioManager), typeof(MachinerySandAudioManager), typeof(MachineryEngineAudioManager),
        typeof(MachineryRollingAudioManager))
    {
    }
}
