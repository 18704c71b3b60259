// Stand-in for UnityEngine: LayerMask, with the built-in layer names and the project's layers of ProjectSettings/Layers.txt ("index name" a line).
using System;
using System.IO;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] s_Names = new string[32];
        private int m_Mask;

        /// <summary>
        /// Layer names come from a text file read once here, not from Unity's tag manager; a
        /// missing file or a malformed line makes every use of LayerMask throw.
        /// </summary>
        static LayerMask()
        {
            string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
            Array.Copy(builtIn, s_Names, builtIn.Length);
            foreach (string line in File.ReadAllLines(Path.Combine(Application.dataPath, "..", "ProjectSettings", "Layers.txt")))
            {
                string[] layer = line.Split(' ', 2);
                s_Names[int.Parse(layer[0])] = layer[1];
            }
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

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
