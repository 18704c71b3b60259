/*
 * Failure callback; groupCode takes a SEVERITY constant, alongside an error code and a reason.
 */
namespace TellaDor.Services
{
    public delegate void ServiceInitializationFailed(IService service, int groupCode, int errorCode, string reason);
}
