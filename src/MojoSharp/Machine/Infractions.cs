/*
 * Lets scripts watch selected infractions and ask whether one occurred while watched.
 * StartChecking adds an id to a static table with a false flag. The service callback OnInfraction
 * flips that flag to true when it fires for an id in the table, HasBeenCommitted reads the flag,
 * and StopChecking removes the id. The table is static, so every Infractions instance shares the
 * same watched ids and flags, while each instance holds its own subscription. Count and ShowPanel
 * bypass the table and go straight to the infraction service.
 */
using System;
using TellaDor.Services.Infraction;
using Zenject;
using System.Collections.Generic;
using UnityEngine;
using MojoSharp.Utils;
using MojoSharp.Context;

namespace MojoSharp.Machine
{
    public class Infractions : Class
    {
        /// <summary>
        /// Maps each watched id to whether it has fired since watching began; an id absent from the
        /// map is not being watched.
        /// </summary>
        private static Dictionary<InfractionId, bool> checkingInfraction = new Dictionary<InfractionId, bool>();
        private IInfractionService infractionService;

        public Infractions(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack,
            context, mainThread)
        {
        }

        /// <summary>
        /// Finalizer detaches the same handler that Initialize attached, so it expects injection to
        /// have run first.
        /// </summary>
        ~Infractions()
        {
            infractionService.UnSubscribeAnyInfraction(OnInfraction);
        }

        /// <summary>
        /// Called by Zenject after construction; the service is stored so Count, ShowPanel and the
        /// finalizer can reach it.
        /// </summary>
        [Inject]
        private void Initialize(IInfractionService infractionService)
        {
            this.infractionService = infractionService;
            infractionService.SubscribeAnyInfraction(OnInfraction);
        }

        /// <summary>
        /// Flags only ids already being watched, so infractions that nobody started checking leave
        /// the table unchanged.
        /// </summary>
        private void OnInfraction(InfractionEventData infractionData)
        {
            if (checkingInfraction.ContainsKey(infractionData.Id))
            {
                checkingInfraction[infractionData.Id] = true;
            }
        }

        [ClassMethod("void", "string infractionId",
            "Starts checking an infraction. Possible Values: WrongGearShift, SecurityBelt, Stalled, Wiper, HandBrake, SkipBusStop, BusPark, OpenDoor, Clutch, Collision, TrafficVehicleCollision, AnimalCollision, PedestrianCollision, BikeCollision, DrivingLaneReserved, DrivingInOppositeDirection, BadRetarder, OpenTrailer, BusBadPosition, FifthWheelError, BreakDown, PourSnowDown, DrivingOnSnowWithoutShovel, LaneChange, HittingExpansionJoints, RemoveSnowWithoutEmergencyLights, SpreadSaltWithoutEmergencyLights, ExcessSpeedRemovingSnowToPlow, PourSnowToAdjacentLanes, PourSnowOnVehicles, FreeAcceleration, GearShiftAcceleration, IgnitionWithKickstand, DrivingWithoutSnowWithShovel, PriorityNoRespectedInPedestrianCrossing, PriorityNoRespected, SpeedLimit, TooSlow, Offroad, ConeCollision, LightsInfractionBadSituation, LightsInfractionMandatorySituation, ExcessSpeedRemovingSnowToWedge, RotaryLights, Traction, TransferBox, Differential, Chains, Inclination, RespectCyclist, CollisionWithTrain, DistanceExceededAtBusStop, AggressiveDriving, UnboardHandicappedNotDone, BoardHandicappedNotDone, UnboardPassengersNotDone, BoardPassengersNotDone, ToRunARedLight, InstructorCollision, ToRunAStop, ObstructionToEmergencyVehicles, SettedSpeedLimit, NeutralGearDriving, OperatorsSecurityDistance, Overturn, WrongApproachToCrusher, UnloadWhileMoving, OperatorCollision, DumperBucketCollision, PowerLineCollisionInfraction, NotUseRetarderDownhill, DrivingWithBucketRaised, ParkWithBucketRaised, ToRunAStopWithTrigger, UnloadInWrongPlace, DrivingWithForkRaised, DamagedFurniture, DamagedLoad, WrongGearShiftMX, ToRunARailway, StoppedInRailway, ParkedInRailway, ClimbRampBackwards, DownRampForwards, StoppedEngineWithElevatedFork, StartingEngineWithActivatedTransmission, ForkliftOperationsWithCargo, DirectionChangeOnSlope, DirectionChangeWithElevatedForks, DriveWithLifterShifted, ForbiddenEntry, AggresiveDrivingAGX, DrivingWithOverturnRisk")]
        public void StartChecking()
        {
            // Enum.TryParse without an ignore-case flag matches names case-sensitively, so
            // "Stalled" parses but "stalled" does not.
            string infractionName = Stack.PopString();
            InfractionId id;
            if (Enum.TryParse(infractionName, out id))
            {
                // Indexer assignment rather than Add: starting an id that is already watched
                // resets its flag to false instead of throwing.
                checkingInfraction[id] = false;
            }
            else
            {
                Debug.LogError("Can't convert '" + infractionName + "' to InfractionNames enum");
            }
        }

        [ClassMethod("void", "string infractionId",
            "Stops checking an infraction. Possible Values: Same as previous method.")]
        public void StopChecking()
        {
            string infractionName = this.Stack.PopString();
            InfractionId id;
            if (Enum.TryParse(infractionName, out id))
            {
                // Removing an id that was never watched does nothing; after removal,
                // HasBeenCommitted reports false for it.
                checkingInfraction.Remove(id);
            }
            else
            {
                Debug.LogError("Can't convert '" + infractionName + "' to InfractionNames enum");
            }
        }

        [ClassMethod("bool", "string infractionId",
            "Returns a value indicating if an infraction thas is being checked has been committed." +
            "Possible Values: Same as previous method.")]
        public void HasBeenCommitted()
        {
            string infractionName = Stack.PopString();
            InfractionId id;
            if (Enum.TryParse(infractionName, out id))
            {
                // A watched id pushes its flag and an unwatched id pushes false, so the script
                // sees the same result for "not committed" and "not watched".
                if (checkingInfraction.ContainsKey(id))
                {
                    Stack.Push(checkingInfraction[id]);
                }
                else
                {
                    Stack.Push(false);
                }
            }
            else
            {
                // On an unparseable name only the error is logged and nothing is pushed.
                Debug.LogError("Can't convert '" + infractionName + "' to InfractionNames enum");
            }
        }
        
        [ClassMethod("int", "string infractionId",
            "Returns the number of times an infraction has been committed since the beginning of the exercise." +
            "Possible Values: Same as previous method")]
        public void Count()
        {
            string infractionName = Stack.PopString();
            InfractionId id;
            if (Enum.TryParse(infractionName, out id))
            {
                // The service's own count is used, so the result does not depend on StartChecking
                // or StopChecking.
                var count = infractionService.Count(id);
                Stack.Push(count);
            }
            else
            {
                Debug.LogError("Can't convert '" + infractionName + "' to InfractionNames enum");
            }
        }

        [ClassMethod("void", "bool display", "Set infractions' panel visibility")]
        public void ShowPanel()
        {
            bool display = Stack.PopBoolean();
            // The flag is popped on the script thread and applied on the main thread through
            // MainThread.
            MainThread.Execute(() => infractionService.SetDisplayInfractions(display));
        }
    }
}
