// Stand-in for UnityEngine: the line renderer keeping its points, widths, alignment and material colour, baked as a strip of its width.
namespace UnityEngine
{
    public enum LineAlignment
    {
        View,
        TransformZ
    }

    public partial class Material
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[0];

        public Material material = new Material();
        public float startWidth = 1f;
        public float endWidth = 1f;
        public LineAlignment alignment;

        public int positionCount
        {
            get { return _positions.Length; }
            set { System.Array.Resize(ref _positions, value); }
        }

        public int GetPositions(Vector3[] positions)
        {
            int count = Mathf.Min(positions.Length, _positions.Length);
            System.Array.Copy(_positions, positions, count);
            return count;
        }

        /// <summary>
        /// The strip the line is drawn as: two vertices across each point, as wide as the line
        /// there, facing the camera (along the transform's z with that alignment), and two
        /// triangles between each point and the next.
        /// </summary>
        public void BakeMesh(Mesh mesh, Camera camera, bool useTransform = false)
        {
            int count = _positions.Length;
            var vertices = new Vector3[count < 2 ? count : count * 2];
            var triangles = new int[count < 2 ? 0 : (count - 1) * 6];
            for (int i = 0; i < count && count >= 2; i++)
            {
                Vector3 point = _positions[i];
                Vector3 along = _positions[Mathf.Min(i + 1, count - 1)] - _positions[Mathf.Max(i - 1, 0)];
                Vector3 facing = alignment == LineAlignment.TransformZ ? transform.forward : camera != null ? camera.transform.position - point : Vector3.up;
                Vector3 across = Vector3.Cross(along, facing).normalized * Mathf.Lerp(startWidth, endWidth, i / (count - 1f)) * 0.5f;
                vertices[2 * i] = point - across;
                vertices[2 * i + 1] = point + across;
                if (i < count - 1)
                {
                    int[] quad = { 2 * i, 2 * i + 2, 2 * i + 1, 2 * i + 1, 2 * i + 2, 2 * i + 3 };
                    System.Array.Copy(quad, 0, triangles, i * 6, 6);
                }
            }
            if (count < 2)
            {
                System.Array.Copy(_positions, vertices, count);
            }
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.RecalculateBounds();
        }

        public void SetPositions(Vector3[] positions)
        {
            System.Array.Copy(positions, _positions, Mathf.Min(positions.Length, _positions.Length));
        }
    }
}
