/*
 * Ids of the infractions that detectors report. InfractionService uses them as counter keys and,
 * through their member names, in the prefab paths "Infractions/<id>", so renaming a member changes
 * which prefab loads. Values are numbered implicitly from 0 in declaration order, so inserting or
 * reordering members shifts the number of every later member.
 */
namespace TellaDor.Services.Infraction
{
    public enum InfractionId
    {
        /// <summary>
        /// None is 0, the default value of an unset field.
        /// </summary>
        None,
        WrongGearShift, SecurityBelt, Stalled, Wiper, HandBrake, SkipBusStop, BusPark, OpenDoor, Clutch, Collision,
        TrafficVehicleCollision, AnimalCollision, PedestrianCollision, BikeCollision, DrivingLaneReserved,
        DrivingInOppositeDirection, BadRetarder, OpenTrailer, BusBadPosition, FifthWheelError, BreakDown, PourSnowDown,
        DrivingOnSnowWithoutShovel, LaneChange, HittingExpansionJoints, RemoveSnowWithoutEmergencyLights,
        SpreadSaltWithoutEmergencyLights, ExcessSpeedRemovingSnowToPlow, PourSnowToAdjacentLanes, PourSnowOnVehicles,
        FreeAcceleration, GearShiftAcceleration, IgnitionWithKickstand, DrivingWithoutSnowWithShovel,
        PriorityNoRespectedInPedestrianCrossing, PriorityNoRespected, SpeedLimit, TooSlow, Offroad, ConeCollision,
        LightsInfractionBadSituation, LightsInfractionMandatorySituation, ExcessSpeedRemovingSnowToWedge, RotaryLights,
        Traction, TransferBox, Differential, Chains, Inclination, RespectCyclist, CollisionWithTrain,
        DistanceExceededAtBusStop, AggressiveDriving, UnboardHandicappedNotDone, BoardHandicappedNotDone,
        UnboardPassengersNotDone, BoardPassengersNotDone, ToRunARedLight, InstructorCollision, ToRunAStop,
        ObstructionToEmergencyVehicles, SettedSpeedLimit, NeutralGearDriving, OperatorsSecurityDistance, Overturn,
        WrongApproachToCrusher, UnloadWhileMoving, OperatorCollision, DumperBucketCollision, PowerLineCollisionInfraction,
        NotUseRetarderDownhill, DrivingWithBucketRaised, ParkWithBucketRaised, ToRunAStopWithTrigger, UnloadInWrongPlace,
        DrivingWithForkRaised, DamagedFurniture, DamagedLoad, WrongGearShiftMX, ToRunARailway, StoppedInRailway,
        ParkedInRailway, ClimbRampBackwards, DownRampForwards, StoppedEngineWithElevatedFork,
        StartingEngineWithActivatedTransmission, ForkliftOperationsWithCargo, DirectionChangeOnSlope,
        DirectionChangeWithElevatedForks, DriveWithLifterShifted, ForbiddenEntry, AggresiveDrivingAGX,
        DrivingWithOverturnRisk, BrakeOnAquaplaning, BrakeOnIcyTrack
    }
}
