namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// What a camera behaviour follows: the pivot or the vehicle.
    /// </summary>
    public enum BEHAVIOUR_TARGET
    {
        PIVOT,
        VEHICLE
    }
}
