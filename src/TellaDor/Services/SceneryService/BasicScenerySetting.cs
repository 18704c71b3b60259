using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// Where a scenery parks unused assets, and the grounds its roads are made of.
    /// </summary>
    public class BasicScenerySetting : ScenerySetting
    {
        public bool SceneryHasLake;
        public Vector3 unusedAssetsPosition;
        public PhysicMaterial[] allowedGrounds = new PhysicMaterial[0];
        /// <summary>
        /// The middle of the scenery, over which the minimap is centred.
        /// </summary>
        public Vector3 SceneryCentre;
    }
}
