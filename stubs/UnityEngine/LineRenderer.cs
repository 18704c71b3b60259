// Stand-in for UnityEngine: the line renderer keeping its points, widths, alignment and material colour.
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

        public void BakeMesh(Mesh mesh, Camera camera, bool useTransform = false)
        {
            mesh.vertices = (Vector3[])_positions.Clone();
            mesh.RecalculateBounds();
        }

        public void SetPositions(Vector3[] positions)
        {
            System.Array.Copy(positions, _positions, Mathf.Min(positions.Length, _positions.Length));
        }
    }
}
