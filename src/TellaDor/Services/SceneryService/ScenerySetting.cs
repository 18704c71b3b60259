using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// A setting that can differ per scenery and per country.
    /// </summary>
    public class ScenerySetting : ScriptableObject, ISettings
    {
    }
}
