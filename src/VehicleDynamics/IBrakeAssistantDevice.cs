using System;
using VehicleDynamics.BrakeAssistantDevice;

namespace VehicleDynamics
{
    /// <summary>
    /// The device that warns the driver to brake for an obstacle ahead.
    /// </summary>
    public interface IBrakeAssistantDevice
    {
        bool IsBrakeAssistantDeviceEnabled { get; }

        Status CurrentState { get; }

        Mode CurrentMode { get; }

        event Action<Status> OnBrakeAssitantStatus;

        event Action<Mode> OnBrakeAssitantMode;
    }
}
