namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// A logic camera with one camera and no pivots or driver effects, as the editor uses it.
    /// </summary>
    public class SimpleLogicCamera : LogicCamera
    {
    }
}
