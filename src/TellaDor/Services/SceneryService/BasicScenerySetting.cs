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
    }
}
