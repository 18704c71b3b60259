/*
 * Builds the excavator's sound resource from five audio manager types passed to MachineSounds,
 * using its own rolling manager rather than the shared one.
 */
using UnityEngine;
using TellaDor.Services.Audio.Managers;

/// <summary>
/// The excavator's sounds.
/// </summary>
[ResourceAsset("Vehicles/ExcavatorSounds")]
public class ExcavatorSounds : MachineSounds
{
    public ExcavatorSounds() : base(typeof(AGXVehicleCollisionAudioManager), typeof(ExcavatorShovelAudioManager), typeof(MachinerySandAudioManager),
        typeof(MachineryEngineAudioManager), typeof(ExcavatorRollingAudioManager))
    {
    }
}
