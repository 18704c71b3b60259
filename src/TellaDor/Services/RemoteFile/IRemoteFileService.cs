using System.Collections.Generic;
using TellaDor.Services.HttpServices;

namespace TellaDor.Services.RemoteFile
{
    /// <summary>
    /// The instructor's station's view of the simulators' file servers: the sessions they host,
    /// their recorded sessions, and the download of one.
    /// </summary>
    public interface IRemoteFileService
    {
        List<SimulatorNetSession> FindSessions();

        List<SessionInfo> GetReplays(string address);

        RemoteFileDownloadPaths DownloadRemoteReplay(string address, string sessionId);
    }
}
