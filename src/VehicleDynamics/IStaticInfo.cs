using TellaDor.HUD;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.Infraction;
using TellaDor.Services.Statistics;

namespace VehicleDynamics
{
    /// <summary>
    /// What a vehicle type carries besides its dynamics: which statistics and infractions apply.
    /// </summary>
    public partial interface IStaticInfo
    {
        StatisticsFilter StatisticsFilter { get; }

        InfractionFilter InfractionFilter { get; }

        HUDVehicleData HudData { get; }

        VehicleCameraSettings CameraSettings { get; }

        bool IsBus();
    }
}
