/*
 * Builds the backhoe loader's sound resource from six audio manager types passed to MachineSounds:
 * collision, shovel, sand, engine, rolling and its own.
 */
using UnityEngine;
using TellaDor.Services.Audio.Managers;

/// <summary>
/// The backhoe loader's sounds.
/// </summary>
[ResourceAsset("Vehicles/BackhoeLoaderSounds")]
public class BackhoeLoaderSounds : MachineSounds
{
    public BackhoeLoaderSounds() : base(typeof(AGXVehicleCollisionAudioManager), typeof(ExcavatorShovelAudioManager), typeof(MachinerySandAudioManager),
        typeof(MachineryEngineAudioManager), typeof(MachineryRollingAudioManager), typeof(BackhoeLoaderAudioManager))
    {
    }
}
