// Stand-in for StandaloneFileBrowser: the native open-file panel, which a console host cannot show.
namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public static class StandaloneFileBrowser
    {
        /// <summary>
        /// The chosen paths; with no window to choose in, the panel closes with none.
        /// </summary>
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            UnityEngine.Debug.Log("[File panel] " + title + " in " + directory + ": nothing chosen");
            return new string[0];
        }
    }
}
