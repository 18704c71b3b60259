/// <summary>
/// The main vehicle's lights, lit by the driver's controls.
/// </summary>
public interface IVehicleLightsController
{
    bool GetLightStatus(VehicleLightsController.LightID lightID);
}
