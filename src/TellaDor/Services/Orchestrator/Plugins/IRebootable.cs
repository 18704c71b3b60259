/*
 * An object that can restart itself, stepped as an enumerator.
 */
using System.Collections;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface IRebootable
    {
        IEnumerator Reboot();
    }
}
