// Stand-in for UnityEngine: meshes keeping their vertex data and bounds, mesh filters, mesh renderers and mesh colliders (touching where their triangles are).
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

        /// <summary>
        /// Assigning triangles here leaves bounds as they were, so only RecalculateBounds changes
        /// them; Unity recalculates the bounds whenever a triangle array is assigned.
        /// </summary>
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

        /// <summary>
        /// Does nothing in this stub; in Unity it marks the mesh for frequent updates and changes
        /// no mesh data either.
        /// </summary>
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
            // Returns sharedMesh itself and creates a new mesh only when there is none; Unity's
            // mesh getter instead gives the filter its own copy of the shared mesh the first time
            // it is read.
            get => sharedMesh ?? (sharedMesh = new Mesh());
            set => sharedMesh = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// A collider that touches only where a triangle of its mesh is.
    /// </summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        /// <summary>
        /// Whether a triangle of the mesh meets the other's box (the triangles taken into that box's
        /// frame).
        /// </summary>
        internal override bool Touches(Collider other)
        {
            if (sharedMesh == null || !bounds.Intersects(other.bounds))
            {
                return false;
            }
            Quaternion toBox = Quaternion.Inverse(other.boxRotation);
            Vector3 center = other.boxCenter;
            var box = new Bounds(Vector3.zero, other.boxExtents * 2f);
            Vector3[] vertices = Array.ConvertAll(sharedMesh.vertices, v => toBox * (transform.TransformPoint(v) - center));
            int[] triangles = sharedMesh.triangles;
            for (int t = 0; t + 2 < triangles.Length; t += 3)
            {
                if (TriangleTouches(vertices[triangles[t]], vertices[triangles[t + 1]], vertices[triangles[t + 2]], box))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Whether the triangle and the box overlap: no axis among the box's, the triangle's normal
        /// and the crosses of the two's edges separates them.
        /// </summary>
        private static bool TriangleTouches(Vector3 a, Vector3 b, Vector3 c, Bounds box)
        {
            Vector3[] corners = { a - box.center, b - box.center, c - box.center };
            Vector3[] edges = { corners[1] - corners[0], corners[2] - corners[1], corners[0] - corners[2] };
            Vector3[] boxAxes = { Vector3.right, Vector3.up, Vector3.forward };
            var axes = new System.Collections.Generic.List<Vector3>(boxAxes) { Vector3.Cross(edges[0], edges[1]) };
            foreach (Vector3 edge in edges)
            {
                foreach (Vector3 boxAxis in boxAxes)
                {
                    axes.Add(Vector3.Cross(boxAxis, edge));
                }
            }
            Vector3 extents = box.extents;
            foreach (Vector3 axis in axes)
            {
                if (axis.sqrMagnitude < 1e-12f)
                {
                    continue;
                }
                float p0 = Vector3.Dot(corners[0], axis), p1 = Vector3.Dot(corners[1], axis), p2 = Vector3.Dot(corners[2], axis);
                float reach = extents.x * Mathf.Abs(axis.x) + extents.y * Mathf.Abs(axis.y) + extents.z * Mathf.Abs(axis.z);
                if (Mathf.Min(p0, Mathf.Min(p1, p2)) > reach || Mathf.Max(p0, Mathf.Max(p1, p2)) < -reach)
                {
                    return false;
                }
            }
            return true;
        }

        public override Bounds bounds
        {
            get
            {
                Bounds local = sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
                // Only the center is rotated, and the size is scaled without rotation. A rotated
                // collider therefore keeps its local box size, while Unity's world bounds grow to
                // enclose the rotated mesh.
                return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, transform.lossyScale));
            }
        }
    }
}
