namespace TellaDor.Services.RemoteFile
{
    /// <summary>
    /// Where a downloaded session's replay and telemetry were saved; empty when not downloaded.
    /// </summary>
    public class RemoteFileDownloadPaths
    {
        public string ReplayPath = string.Empty;
        public string TelemetryPath = string.Empty;
    }
}
