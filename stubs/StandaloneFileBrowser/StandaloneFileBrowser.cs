// Stand-in for StandaloneFileBrowser: the native open-file panel, which a console host cannot show; it answers with the path the host was given.
namespace SFB
{
    public struct ExtensionFilter
    {
        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
        }
    }

    public static class StandaloneFileBrowser
    {
        /// <summary>
        /// The file the user would choose in the panel; none when null.
        /// </summary>
        public static string ChosenPath { get; set; }

        /// <summary>
        /// The chosen paths: the one the host was given, or none.
        /// </summary>
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            UnityEngine.Debug.Log("[File panel] " + title + " in " + directory + ": " + (ChosenPath ?? "nothing chosen"));
            return ChosenPath == null ? new string[0] : new[] { ChosenPath };
        }
    }
}
