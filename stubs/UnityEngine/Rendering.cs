// Stand-in for UnityEngine: lights, wind zones, renderers with their materials and bounds, material property blocks, the animator's bool parameters and physic materials, keeping the state set on them.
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
        /// <summary>
        /// Values set here are dropped, and the renderer's GetPropertyBlock and SetPropertyBlock
        /// are empty, unlike Unity, where a block stores values and the renderer draws with them.
        /// </summary>
        public void SetFloat(string name, float value)
        {
        }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        public bool enabled = true;
        public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);

        public Bounds bounds => new Bounds(transform.TransformPoint(localBounds.center), Vector3.Scale(localBounds.size, transform.lossyScale));

        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set => sharedMaterials = new[] { value };
        }

        public void GetPropertyBlock(MaterialPropertyBlock block)
        {
        }

        public void SetPropertyBlock(MaterialPropertyBlock block)
        {
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }


    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public bool applyRootMotion;

        public void SetFloat(string name, float value)
        {
        }

        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) => _bools[name] = value;

        public bool GetBool(string name) => _bools.TryGetValue(name, out var value) && value;
    }

    public class PhysicMaterial : Object
    {
    }
}
