using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// The settings of each scenery and country: the asset "Settings/&lt;SCENERY&gt;/&lt;COUNTRY&gt;/&lt;type&gt;",
    /// and "Settings/&lt;type&gt;" for DEFAULT in both.
    /// </summary>
    public class ScenesDataSetting : ScriptableObject
    {
        public T GetSetting<T>(string scenery, string localization) where T : ScriptableObject
        {
            return Resources.Load<T>(scenery == "DEFAULT" && localization == "DEFAULT"
                ? "Settings/" + typeof(T).Name
                : $"Settings/{scenery}/{localization}/{typeof(T).Name}");
        }
    }
}
