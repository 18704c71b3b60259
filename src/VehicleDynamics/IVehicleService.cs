using System;
using TellaDor.Services;

namespace VehicleDynamics
{
    /// <summary>
    /// Spawns the exercise's main vehicle and tells when it is ready.
    /// </summary>
    public interface IVehicleService : ISceneService
    {
        IVehicleInstance MainVehicle { get; }

        bool IsSpawning { get; }

        /// <summary>
        /// The main vehicle's entry in the vehicle database.
        /// </summary>
        VehicleDatabase.UserVehicleHelper StaticInfo { get; }

        /// <summary>
        /// The database entry of the vehicle the simulator drives, as a remote station sees it.
        /// </summary>
        VehicleDatabase.UserVehicleHelper RemoteStaticInfo { get; }

        IVehicleInstance[] Trailers { get; }

        event Action OnCompletedSpawn;

        /// <summary>
        /// Calls back when the main vehicle is ready, at once if it already is.
        /// </summary>
        void SubscribeVehicleReady(Action callback);

        /// <summary>
        /// The last vehicle of the combination: the last trailer, or the main vehicle without one.
        /// </summary>
        IVehicleInstance LastVehicle { get; }

        /// <summary>
        /// The student's vehicle as the instructor's station sees it.
        /// </summary>
        IVehicleInstance RemoteMotorVehicle { get; }

        event Action OnRemoteVehicle;

        /// <summary>
        /// True when the transform is part of the remote motor vehicle.
        /// </summary>
        bool IsRemoteVehicle(UnityEngine.Transform transform);
    }
}
