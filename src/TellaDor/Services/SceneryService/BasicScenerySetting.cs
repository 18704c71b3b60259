using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// Where a scenery parks unused assets.
    /// </summary>
    public class BasicScenerySetting : ScriptableObject
    {
        public Vector3 unusedAssetsPosition;
    }
}
