/*
 * Keeps one height grid, and a matching modification grid, for a square of tiles. Initialize sizes
 * both grids and creates the MeshController tiles, passing each tile the shared grids by ref along
 * with its offset. Edits go through a tile index and a point index, change the shared grid, and
 * then mark dirty every tile that holds the edited vertex, raising OnTileModified for each. Update
 * rebuilds only the dirty tiles, so several edits in one frame cost one rebuild per tile.
 * Initialize must run before any edit.
 */
using System;
using UnityEngine;

/// <summary>
/// A square of deformable terrain: one height grid shared by its tiles (MeshControllers), each
/// tile showing and colliding with its part of the grid.
/// </summary>
public class DeformableMeshZone : MonoBehaviour
{
    public int Id;
    public int tilesPerSide = 2;
    public int verticesPerTile = 11;
    public float tileSize = 10f;
    public float ColliderFactor = 0.25f;
    public bool m_paint = true;

    /// <summary>
    /// The tiles are created at runtime and are not saved with the object.
    /// </summary>
    [NonSerialized]
    public MeshController[] ArrayMesh = new MeshController[0];

    private float[,] _heights;
    private VextexModification[,] _modified;

    /// <summary>
    /// Raised with the tile index when a tile's heights change.
    /// </summary>
    public event Action<DeformableMeshZone, int> OnTileModified;

    public void Initialize()
    {
        // Neighbouring tiles share their edge vertices. With 2 tiles of 11 vertices, the side is 2
        // * 10 + 1 = 21.
        int side = tilesPerSide * (verticesPerTile - 1) + 1;
        _heights = new float[side, side];
        _modified = new VextexModification[side, side];
        ArrayMesh = new MeshController[tilesPerSide * tilesPerSide];
        for (int i = 0; i < ArrayMesh.Length; i++)
        {
            var tile = new GameObject(name + "_Tile" + i).AddComponent<MeshController>();
            tile.transform.SetParent(transform, false);
            // With 2 tiles per side, tile 3 is row 1, column 1, placed at (10, 0, 10).
            int row = i / tilesPerSide, column = i % tilesPerSide;
            tile.transform.localPosition = new Vector3(column * tileSize, 0f, row * tileSize);
            tile.Num_X = tile.Num_Y = verticesPerTile;
            // The vertex spacing is tileSize / (vertices - 1), for example 10 / 10 = 1.
            tile.Length_X = tile.Width_Y = tileSize / (verticesPerTile - 1);
            tile.Mesh_ID = i;
            tile.Initialize(ref _heights, ref _modified, row * (verticesPerTile - 1), column * (verticesPerTile - 1), this);
            ArrayMesh[i] = tile;
        }
    }

    /// <summary>
    /// The tile whose square holds the world position, or null outside the zone.
    /// </summary>
    public MeshController TileAt(Vector3 position)
    {
        Vector3 local = transform.InverseTransformPoint(position);
        // FloorToInt sends negative local coordinates below 0, so they fail the bounds test.
        int column = Mathf.FloorToInt(local.x / tileSize), row = Mathf.FloorToInt(local.z / tileSize);
        bool inside = column >= 0 && row >= 0 && column < tilesPerSide && row < tilesPerSide;
        return inside ? ArrayMesh[row * tilesPerSide + column] : null;
    }

    public float SetPoint(int meshId, int point, float value, bool smooth)
    {
        // Turns the absolute height into a change and returns it, so smoothing and marking follow
        // the same path as AddOrRemoveInPoint.
        float change = value - Height(meshId, point);
        AddOrRemoveInPoint(meshId, point, change, smooth);
        return change;
    }

    public void AddOrRemoveInPoint(int meshId, int point, float value, bool smooth)
    {
        var tile = ArrayMesh[meshId];
        // The point index runs row by row within the tile. With Num_X 11, point 25 lies 2 rows and
        // 3 columns from the tile's origin.
        int x = tile.ini_X + point / tile.Num_X, y = tile.ini_Y + point % tile.Num_X;
        _heights[x, y] += value;
        // prevValue keeps the former actualValue before the vertex is flagged as modified.
        _modified[x, y].prevValue = _modified[x, y].actualValue;
        _modified[x, y].actualValue = 1f;
        if (smooth)
        {
            // A factor of 0.5 halves the gap between each neighbour and the edited vertex.
            SetAuxValuesForSmooth(meshId, new[] { point }, 0.5f);
        }
        MarkModified(tile, x, y);
    }

    /// <summary>
    /// Moves each point's neighbours toward its height by the factor (0 to 1).
    /// </summary>
    public void SetAuxValuesForSmooth(int meshId, int[] points, float factor)
    {
        var tile = ArrayMesh[meshId];
        int side = _heights.GetLength(0);
        foreach (int point in points)
        {
            int x = tile.ini_X + point / tile.Num_X, y = tile.ini_Y + point % tile.Num_X;
            // The 3x3 neighbourhood is clamped to the grid edges.
            for (int nx = Math.Max(0, x - 1); nx <= Math.Min(side - 1, x + 1); nx++)
            {
                for (int ny = Math.Max(0, y - 1); ny <= Math.Min(side - 1, y + 1); ny++)
                {
                    // The centre lerps toward itself and so stays the same; neighbours therefore
                    // move toward a fixed height whatever order they are visited in.
                    _heights[nx, ny] = Mathf.Lerp(_heights[nx, ny], _heights[x, y], factor);
                }
            }
            // Marks only the tiles that hold the centre vertex.
            MarkModified(tile, x, y);
        }
    }

    public void Dispose()
    {
        foreach (var tile in ArrayMesh)
        {
            tile.Dispose();
        }
        // With no tiles left, Update does nothing.
        ArrayMesh = new MeshController[0];
    }

    private float Height(int meshId, int point)
    {
        var tile = ArrayMesh[meshId];
        return _heights[tile.ini_X + point / tile.Num_X, tile.ini_Y + point % tile.Num_X];
    }

    private void MarkModified(MeshController tile, int x, int y)
    {
        // A vertex on a tile's edge belongs to the neighbouring tiles too.
        for (int i = 0; i < ArrayMesh.Length; i++)
        {
            var other = ArrayMesh[i];
            // A vertex on a shared edge falls inside two or four tiles. The x bound uses Num_Y and
            // the y bound uses Num_X, which are equal here.
            if (x >= other.ini_X && x < other.ini_X + other.Num_Y && y >= other.ini_Y && y < other.ini_Y + other.Num_X)
            {
                other.Set_Dirty(true);
                OnTileModified?.Invoke(this, i);
            }
        }
    }

    private void Update()
    {
        foreach (var tile in ArrayMesh)
        {
            // Rebuilds a dirty tile from the shared grids.
            if (tile.dirty)
            {
                tile.mUpdate(ref _heights, ref _modified);
            }
        }
    }
}
