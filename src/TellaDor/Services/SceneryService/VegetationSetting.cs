/*
 * The serialized densities, distances and packages are plain data read from the asset. Setting
 * maps an intensity to a float through VegetationKey, whose equality and hash come from the
 * intensity alone, so a key built fresh for a lookup finds an entry added with another instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AwesomeTechnologies.Vegetation.PersistentStorage;
using TellaDor.Services.EnvironmentService;

namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// The scenery's vegetation: densities and distances on the simulator and in VR, the snow on
    /// the plants at each snow intensity, and the baked vegetation of each kind of vegetation.
    /// </summary>
    public class VegetationSetting : ScenerySetting
    {
        [Serializable]
        public class VegetationDensity
        {
            /// <summary>
            /// Each density starts at 1, while every distance below starts at 0.
            /// </summary>
            public float treeDensity = 1f;
            public float plantDensity = 1f;
            public float grassDensity = 1f;
        }

        [Serializable]
        public class VegetationDistance
        {
            public float vegetationDistance;
            public float treeDistance;
            public float billboardDistance;
        }

        public class VegetationKey
        {
            /// <summary>
            /// VegetationKey is not marked Serializable, and Setting is a get-only property holding
            /// a Dictionary, which Unity does not serialize, so Setting's entries live only in
            /// memory.
            /// </summary>
            public VegetationKey(EnvironmentParams.TIntensity intensity)
            {
                Intensity = intensity;
            }

            /// <summary>
            /// A key already in Setting must keep its Intensity, since its hash follows it.
            /// </summary>
            public EnvironmentParams.TIntensity Intensity { get; set; }

            public override bool Equals(object obj) => obj is VegetationKey key && key.Intensity == Intensity;

            /// <summary>
            /// The hash is the enum's integer value, so keys of one intensity share a bucket.
            /// </summary>
            public override int GetHashCode() => (int)Intensity;
        }

        [Serializable]
        public class VegetationPackage
        {
            public EnvironmentParams.TVegetation vegetation;
            public PersistentVegetationStoragePackage package;
        }

        public VegetationDensity simulationDensity = new VegetationDensity();
        public VegetationDistance simulationDistance = new VegetationDistance();
        public VegetationDistance simulationLowVisibilityDistance = new VegetationDistance();
        public VegetationDensity vrDensity = new VegetationDensity();
        public VegetationDistance vrDistance = new VegetationDistance();
        public VegetationDistance vrLowVisibilityDistance = new VegetationDistance();
        public List<VegetationPackage> packages = new List<VegetationPackage>();

        public Dictionary<VegetationKey, float> Setting { get; } = new Dictionary<VegetationKey, float>();

        public PersistentVegetationStoragePackage GetPersistentVegetationStoragePackage(EnvironmentParams.TVegetation vegetation)
        {
            // The first package whose vegetation matches wins, so later duplicates are ignored; no
            // match, or a match with no package set, gives null rather than throwing.
            return packages.FirstOrDefault(p => p.vegetation == vegetation)?.package;
        }
    }
}
