/*
 * Queries simulator file servers over HTTP with one shared client that times out after two
 * seconds. Every request goes through Get, which blocks on the async call and turns failures into
 * null. FindSessions polls every configured address for its session JSON, and GetReplays lists the
 * replays of one simulator. DownloadRemoteReplay saves a replay and, when present, its telemetry
 * into a local cache folder and returns their paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json;
using TellaDor.Configuration;
using TellaDor.Services.HttpServices;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.RemoteFile
{
    /// <summary>
    /// Asks the file servers of the simulators at the configured addresses ("Simulator_Addresses",
    /// on "FileServer_Port") over HTTP; a download is saved in the station's downloads folder.
    /// </summary>
    public class RemoteFileService : IRemoteFileService
    {
        /// <summary>
        /// One static client is shared by all instances, and the short timeout limits how long a
        /// blocking call waits on a simulator that does not answer.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };

        [Inject] private IConfiguration _configuration;

        public static string DownloadsFolder => Path.Combine(Application.temporaryCachePath, "Downloads");

        public List<SimulatorNetSession> FindSessions()
        {
            var sessions = new List<SimulatorNetSession>();
            // The setting is a comma-separated list: empty items are dropped and each address is
            // trimmed, so "a, b,," gives two addresses.
            foreach (string address in _configuration.GetStrValue("Simulator_Addresses").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                byte[] session = Get(address.Trim(), SimulatorFileServer.SessionPath);
                if (session != null)
                {
                    var found = JsonConvert.DeserializeObject<SimulatorNetSession>(System.Text.Encoding.UTF8.GetString(session));
                    // RowIndex is the session's position among the answers, not among the
                    // configured addresses, so addresses that do not answer leave no gap.
                    found.RowIndex = sessions.Count;
                    sessions.Add(found);
                }
            }
            return sessions;
        }

        public List<SessionInfo> GetReplays(string address)
        {
            byte[] replays = Get(address, SimulatorFileServer.ReplaysPath);
            // When nothing answers, the result is an empty list rather than null.
            return replays == null ? new List<SessionInfo>() : JsonConvert.DeserializeObject<List<SessionInfo>>(System.Text.Encoding.UTF8.GetString(replays));
        }

        public RemoteFileDownloadPaths DownloadRemoteReplay(string address, string sessionId)
        {
            var paths = new RemoteFileDownloadPaths();
            byte[] replay = Get(address, SimulatorFileServer.ReplaysPath + "/" + sessionId + ".replay");
            if (replay == null)
            {
                Debug.LogError(string.Format("RemoteFileService could not download the replay {0} from {1}", sessionId, address));
                // Without the replay, nothing is written and both paths stay unset.
                return paths;
            }
            Directory.CreateDirectory(DownloadsFolder);
            paths.ReplayPath = Path.Combine(DownloadsFolder, sessionId + ".replay");
            File.WriteAllBytes(paths.ReplayPath, replay);
            // Telemetry is optional: without it TelemetryPath stays unset, and the replay path is
            // still returned.
            byte[] telemetry = Get(address, SimulatorFileServer.ReplaysPath + "/" + sessionId + ".csv");
            if (telemetry != null)
            {
                paths.TelemetryPath = Path.Combine(DownloadsFolder, sessionId + ".csv");
                File.WriteAllBytes(paths.TelemetryPath, telemetry);
            }
            Debug.Log(string.Format("RemoteFileService downloaded the replay {0} from {1} to {2}", sessionId, address, paths.ReplayPath));
            return paths;
        }

        /// <summary>
        /// The body of the answer, null when the address cannot be asked, no server answers or it
        /// has nothing there (an empty body, as from a server shutting down).
        /// </summary>
        private byte[] Get(string address, string path)
        {
            try
            {
                // Blocking on Result wraps network failures and timeouts in an AggregateException,
                // which the filter below turns into null; other exceptions still propagate.
                HttpResponseMessage response = Client.GetAsync(SimulatorFileServer.Url(address, _configuration.GetIntValue("FileServer_Port"), path)).Result;
                byte[] body = response.IsSuccessStatusCode ? response.Content.ReadAsByteArrayAsync().Result : null;
                return body != null && body.Length > 0 ? body : null;
            }
            catch (Exception e) when (e is AggregateException || e is UriFormatException)
            {
                return null;
            }
        }
    }
}
