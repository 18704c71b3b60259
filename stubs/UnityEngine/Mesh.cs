// Stand-in for UnityEngine: meshes keeping their vertex data and bounds, mesh filters, mesh renderers and mesh colliders.
using System;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Vector3[] _normals = new Vector3[0];
        private Color[] _colors = new Color[0];
        private Vector2[] _uv = new Vector2[0];
        private Vector4[] _tangents = new Vector4[0];
        private int[] _triangles = new int[0];

        public Vector3[] vertices { get => Copy(_vertices); set => _vertices = Copy(value); }

        public Vector3[] normals { get => Copy(_normals); set => _normals = Copy(value); }

        public Color[] colors { get => Copy(_colors); set => _colors = Copy(value); }

        public Vector2[] uv { get => Copy(_uv); set => _uv = Copy(value); }

        public Vector4[] tangents { get => Copy(_tangents); set => _tangents = Copy(value); }

        public int[] triangles { get => Copy(_triangles); set => _triangles = Copy(value); }

        public Bounds bounds { get; private set; }

        public void Clear()
        {
            _vertices = new Vector3[0];
            _normals = new Vector3[0];
            _colors = new Color[0];
            _uv = new Vector2[0];
            _tangents = new Vector4[0];
            _triangles = new int[0];
        }

        public void MarkDynamic()
        {
        }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = _vertices[0], max = _vertices[0];
            foreach (var v in _vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void RecalculateNormals()
        {
            var normals = new Vector3[_vertices.Length];
            for (int t = 0; t + 2 < _triangles.Length; t += 3)
            {
                int a = _triangles[t], b = _triangles[t + 1], c = _triangles[t + 2];
                var n = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
                normals[a] += n;
                normals[b] += n;
                normals[c] += n;
            }
            _normals = Array.ConvertAll(normals, n => n.normalized);
        }

        private static T[] Copy<T>(T[] array) => array == null ? new T[0] : (T[])array.Clone();
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            get => sharedMesh ?? (sharedMesh = new Mesh());
            set => sharedMesh = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        public override Bounds bounds
        {
            get
            {
                Bounds local = sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
                return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, transform.lossyScale));
            }
        }
    }
}
