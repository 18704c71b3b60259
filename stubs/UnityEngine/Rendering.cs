// Stand-in for UnityEngine: lights, wind zones, renderers with their material property blocks, the animator's parameters and physic materials, keeping the state set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WindZone : Component
    {
    }

    public class Light : Behaviour
    {
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out var value) ? value : 0f;
    }

    public class Renderer : Component
    {
        private readonly Dictionary<string, float> _properties = new Dictionary<string, float>();

        public Material[] sharedMaterials = new Material[0];

        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set => sharedMaterials = new[] { value };
        }

        public void GetPropertyBlock(MaterialPropertyBlock block) => block.floats = new Dictionary<string, float>(_properties);

        public void SetPropertyBlock(MaterialPropertyBlock block)
        {
            foreach (var pair in block.floats)
            {
                _properties[pair.Key] = pair.Value;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) => _bools[name] = value;

        public bool GetBool(string name) => _bools.TryGetValue(name, out var value) && value;
    }

    public class PhysicMaterial : Object
    {
    }
}
