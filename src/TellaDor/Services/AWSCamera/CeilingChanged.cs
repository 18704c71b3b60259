/*
 * A handler that receives the new isCeiling flag when that state changes.
 */
namespace TellaDor.Services.AWSCamera
{
    public delegate void CeilingChanged(bool isCeiling);
}
