// Stand-in for Vegetation Studio Pro: the manager, its vegetation systems with their settings, cells and baked storage, keeping the state set on them.
using System.Collections.Generic;
using AwesomeTechnologies.VegetationSystem;
using UnityEngine;

namespace AwesomeTechnologies.VegetationStudio
{
    public class VegetationStudioManager : MonoBehaviour
    {
        public static VegetationStudioManager Instance { get; private set; }

        public List<VegetationSystemPro> VegetationSystemList = new List<VegetationSystemPro>();

        public readonly List<Camera> Cameras = new List<Camera>();

        private void OnEnable()
        {
            Instance = this;
        }

        private void OnDisable()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// The three flags are ignored and the camera is only added to a list, and only while a
        /// manager is enabled; Vegetation Studio Pro sets up vegetation rendering for the camera.
        /// </summary>
        public static void AddCamera(Camera camera, bool noFrustumCulling, bool renderDirectToCamera, bool renderBillboardsOnly)
        {
            if (Instance != null && !Instance.Cameras.Contains(camera))
            {
                Instance.Cameras.Add(camera);
            }
        }

        public static void RemoveCamera(Camera camera)
        {
            Instance?.Cameras.Remove(camera);
        }

        /// <summary>
        /// Empty here, so no light reaches the systems; in Vegetation Studio Pro it passes the sun
        /// light on to them.
        /// </summary>
        public static void SetSunDirectionalLight(Light light)
        {
        }
    }
}

namespace AwesomeTechnologies.VegetationSystem
{
    public class VegetationCell
    {
    }

    public class EnvironmentSettings
    {
        public float SnowAmount;
    }

    public class VegetationSettings
    {
        public float PlantDistance;
        public float AdditionalTreeMeshDistance;
        public float AdditionalBillboardDistance;
        public float TreeDensity = 1f;
        public float PlantDensity = 1f;
        public float GrassDensity = 1f;
    }

    public class VegetationSystemPro : MonoBehaviour
    {
        public AwesomeTechnologies.Vegetation.PersistentStorage.PersistentVegetationStorage PersistentVegetationStorage;
        public WindZone SelectedWindZone;
        public List<VegetationCell> VegetationCellList = new List<VegetationCell>();
        public EnvironmentSettings EnvironmentSettings = new EnvironmentSettings();
        public VegetationSettings VegetationSettings = new VegetationSettings();

        public void SpawnVegetationCell(VegetationCell cell)
        {
        }

        public void RefreshMaterials()
        {
        }
    }
}

namespace AwesomeTechnologies.Vegetation.PersistentStorage
{
    public class PersistentVegetationStoragePackage : ScriptableObject
    {
    }

    public class PersistentVegetationStorage : MonoBehaviour
    {
        public PersistentVegetationStoragePackage PersistentVegetationStoragePackage;

        public void SetPersistentVegetationStoragePackage(PersistentVegetationStoragePackage package)
        {
            PersistentVegetationStoragePackage = package;
        }
    }
}
