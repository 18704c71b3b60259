/*
 * A parameterless handler signalling that a logic camera has been created.
 */
namespace TellaDor.Services.AWSCamera
{
    public delegate void LogicCameraCreated();
}
