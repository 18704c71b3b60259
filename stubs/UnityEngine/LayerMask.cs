// Stand-in for UnityEngine: LayerMask, with a fixed table of layer names.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] s_Names = new string[32];
        private int m_Mask;

        static LayerMask()
        {
            string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
            Array.Copy(builtIn, s_Names, builtIn.Length);
            string[] project = { "G_BuildingHigh", "G_BuildingSmall", "G_Vegetation", "P_Ground", "P_GroundTerrain", "P_SandTerrain", "P_Traffic", "P_UserVehicle", "T_UserVehicle" };
            Array.Copy(project, 0, s_Names, 8, project.Length);
        }

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? s_Names[layer] ?? string.Empty : string.Empty;

        public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName);
    }
}
