// Stand-in for the Babel cockpit hardware: the signals its panel reports, as they are set on it, its wheel, sticks and levers centred at rest.
using System.Collections.Generic;
using UnityEngine;

public enum BabelSignal
{
    AccesorieControl1, AutomaticMode, BackFogLights, BackhoeMode, BeamLights, Belt, Brake, BucketDown, BucketLocked, BucketUp,
    Claxon, Claxon1, Claxon2, Claxon3, Clutch, DPadCenter, DPadDown, DPadLeft, DPadRight, DPadUp, DeadManPedal, Drive,
    DriveReducer, ForkLift, ForkSideShift, ForkTilt, ForwardGear, FrontFogLights, FullBeamLights, Gear, GearDown, GearUp,
    Gear_D1, Gear_D2, Gear_R1, Gear_R2, HandAccelerator, HandBrake, Ignition, InchingPedal, JoystcikRightCentralButton,
    JoystcikRight_RollF, JoystcikRight_RollL, Key1, Key2, LeftBlinker, LeftStickBackButton, LeftStickLeftButton,
    LeftStickRightButton, LeftStickX, LeftStickY, LeftTrack, LiftLights, LowGas, Neutral, PositionLights, RabbitMode,
    RabbitTurtleMode, Retarder0, Retarder1, Retarder2, Retarder3, RetractableForkForwardShift, RetractableForkLift,
    RetractableForkSideShift, RetractableForkTilt, Reverse, ReverseGear, ReverseReducer, RightBlinker, RightStickX,
    RightStickY, RightTrack, RotaryLights, Seta, SideshiftLeft, SideshiftRight, StabilizerLeftDown, StabilizerLeftUp,
    StabilizerRightDown, StabilizerRightUp, Throttle, WaBrake, Warning, Wheel, WheelMode180, Wiper, WorkLights
}

/// <summary>
/// The cockpit's signals, 0 to 1; an untouched cockpit has its wheel, sticks and levers centred.
/// </summary>
public static class BabelInput
{
    private static readonly Dictionary<BabelSignal, float> Values = new Dictionary<BabelSignal, float>();

    static BabelInput()
    {
        EngineLoop.Resetting += Rest;
        Rest();
    }

    /// <summary>
    /// The wheel, the sticks, the tracks' and the forks' levers that move both ways (the lift's
    /// accessory control its forward shift).
    /// </summary>
    private static readonly BabelSignal[] Centred =
    {
        BabelSignal.Wheel, BabelSignal.LeftStickX, BabelSignal.LeftStickY, BabelSignal.RightStickX, BabelSignal.RightStickY,
        BabelSignal.LeftTrack, BabelSignal.RightTrack, BabelSignal.ForkLift, BabelSignal.ForkTilt, BabelSignal.ForkSideShift,
        BabelSignal.RetractableForkLift, BabelSignal.RetractableForkTilt, BabelSignal.RetractableForkSideShift,
        BabelSignal.RetractableForkForwardShift, BabelSignal.JoystcikRight_RollF, BabelSignal.JoystcikRight_RollL,
        BabelSignal.AccesorieControl1
    };

    private static void Rest()
    {
        Values.Clear();
        foreach (BabelSignal signal in Centred)
        {
            Values[signal] = 0.5f;
        }
    }

    public static void SetValue(BabelSignal signal, float value) => Values[signal] = value;

    public static float GetAxisValue(BabelSignal signal) => Values.TryGetValue(signal, out var value) ? value : 0f;

    public static bool GetButtonValue(BabelSignal signal) => GetAxisValue(signal) != 0f;
}
