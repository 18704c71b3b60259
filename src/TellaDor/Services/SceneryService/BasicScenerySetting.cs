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
        /// The lowest and highest heights of the scenery's ground, between which the editor's map
        /// view zooms.
        /// </summary>
        public HeightRange Height = new HeightRange();

        /// <summary>
        /// The middle of the scenery, over which the minimap is centred.
        /// </summary>
        public Vector3 SceneryCentre;
    }
}
