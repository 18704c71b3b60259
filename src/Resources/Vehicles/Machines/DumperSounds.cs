/*
 * Builds the dumper's sound resource from four audio manager types passed to MachineSounds:
 * collision, bucket, engine and rolling.
 */
using UnityEngine;
using TellaDor.Services.Audio.Managers;

/// <summary>
/// The dumper's sounds.
/// </summary>
[ResourceAsset("Vehicles/DumperSounds")]
public class DumperSounds : MachineSounds
{
    public DumperSounds() : base(typeof(AGXVehicleCollisionAudioManager), typeof(DumperBucketAudioManager), typeof(MachineryEngineAudioManager),
        typeof(MachineryRollingAudioManager))
    {
    }
}
