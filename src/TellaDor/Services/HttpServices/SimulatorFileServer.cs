/*
 * Answers three routes, whatever the HTTP method: the session object as JSON, the list of readable
 * replay files as JSON, and the raw bytes of one replay file. Start must succeed before anything
 * is answered, and it returns false if the listener cannot start. A single background thread takes
 * requests one after another. Replays reads the folder again on every request. Dispose closes the
 * listener, which also ends the thread's loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using TellaDor.Services.Replay;
using UnityEngine;

namespace TellaDor.Services.HttpServices
{
    /// <summary>
    /// The simulator's file server for the instructor's stations, over HTTP: its session
    /// ("session"), the sessions recorded in its replay folder ("replays") and their files
    /// ("replays/NAME").
    /// </summary>
    public class SimulatorFileServer : IDisposable
    {
        public const string SessionPath = "session";
        public const string ReplaysPath = "replays";

        private readonly string _folder;
        private HttpListener _listener;

        public SimulatorFileServer(string folder, SimulatorNetSession session)
        {
            _folder = folder;
            Session = session;
        }

        public SimulatorNetSession Session { get; private set; }

        public static string Url(string address, int port, string path)
        {
            return string.Format("http://{0}:{1}/{2}", address, port, path);
        }

        public bool Start(string address, int port)
        {
            _listener = new HttpListener();
            // The prefix has an empty path, so this one prefix covers every path under the root.
            _listener.Prefixes.Add(Url(address, port, string.Empty));
            try
            {
                _listener.Start();
            }
            catch (HttpListenerException e)
            {
                Debug.LogError(string.Format("SimulatorFileServer cannot serve on {0}:{1}: {2}", address, port, e.Message));
                return false;
            }
            // A local copy, so the thread keeps serving this listener even if _listener is later
            // replaced.
            var listener = _listener;
            // A background thread does not keep the process alive when it exits.
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        // GetContext blocks until a request arrives. Once the listener closes it
                        // throws, IsListening turns false and the loop ends. Any other exception
                        // only loses that one request.
                        Respond(listener.GetContext());
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
            Debug.Log(string.Format("SimulatorFileServer serves session {0} and the replays of {1} on {2}", Session.SerialNumber, _folder, Url(address, port, string.Empty)));
            return true;
        }

        /// <summary>
        /// The sessions recorded in the replay folder, each by its file's name.
        /// </summary>
        public List<SessionInfo> Replays()
        {
            var replays = new List<SessionInfo>();
            // A missing folder gives an empty list. Files are taken in sorted path order.
            foreach (string file in Directory.Exists(_folder) ? Directory.GetFiles(_folder, "*.replay").OrderBy(f => f) : Enumerable.Empty<string>())
            {
                var replayFile = new ReplayFileManager();
                ReplayExercise exercise;
                // Files that cannot be read are skipped. RowIndex is the position among the
                // readable files, so if the second of three fails, the third gets 1.
                if (replayFile.ReadExerciseConfigurationAndKeepOpen(file, out exercise))
                {
                    replayFile.Session.RowIndex = replays.Count;
                    replays.Add(replayFile.Session);
                }
            }
            return replays;
        }

        private void Respond(HttpListenerContext context)
        {
            // Slashes are trimmed at both ends, so "/replays/" and "replays" match the same route.
            string path = context.Request.Url.AbsolutePath.Trim('/');
            byte[] body = null;
            string contentType = "application/json";
            // Any unmatched path answers 404. A thrown exception raises this to 500.
            int errorStatus = 404;
            try
            {
                if (path == SessionPath)
                {
                    body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Session));
                }
                else if (path == ReplaysPath)
                {
                    body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Replays()));
                }
                else if (path.StartsWith(ReplaysPath + "/"))
                {
                    // GetFileName keeps only the last segment, so "replays/sub/x.replay" reads
                    // x.replay straight from the folder.
                    string file = Path.Combine(_folder, Path.GetFileName(path.Substring(ReplaysPath.Length + 1)));
                    // A missing file leaves the body null, so the reply is 404.
                    body = File.Exists(file) ? File.ReadAllBytes(file) : null;
                    contentType = "application/octet-stream";
                }
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("SimulatorFileServer cannot answer {0}: {1}", path, e.Message));
                errorStatus = 500;
            }
            // Any non-null body means 200. A null body takes the error status, even when the route
            // matched.
            context.Response.StatusCode = body == null ? errorStatus : 200;
            context.Response.ContentType = contentType;
            if (body != null)
            {
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            // Close sends the response and frees the context. It runs on every path, including
            // errors.
            context.Response.Close();
        }

        public void Dispose()
        {
            // Checking IsListening allows Dispose on a server whose Start failed or that was never
            // started.
            if (_listener != null && _listener.IsListening)
            {
                _listener.Close();
            }
        }
    }
}
