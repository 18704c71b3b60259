namespace MojoSharp.SmartObjects
{
    /// <summary>
    /// The user's vehicle, as the object its exercise scripts belong to.
    /// </summary>
    public class SmartUserVehicle : SmartObject
    {
    }
}
