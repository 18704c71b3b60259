/*
 * Builds and animates one tile of a deformable height field. Initialize creates a high-res child
 * mesh, a hidden low-res child mesh and a MeshCollider from a slice of shared height and paint
 * arrays. mUpdate counts each call as a frame and subtracts Time.deltaTime. It eases the tile's
 * heights toward that slice over visualFrame calls, paints vertex alpha and rebuilds the low-res
 * copy. It refreshes the collider once the heights settle. Set_Dirty restarts both countdowns, and
 * neighbours share visualFrame so adjoining tiles finish together. Point edits are turned into
 * vertex indices and passed to the parent DeformableMeshZone under Mesh_ID.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class MeshController : MonoBehaviour {

    /// <summary>
    /// Set_Dirty sets this flag, and only UpdateCollider clears it.
    /// </summary>
    public bool dirty = true;
    /// <summary>
    /// visualFrame and colFrame are countdowns that fall by one at the end of every mUpdate.
    /// Interpolation runs while visualFrame is at least 1, and the collider refresh is tried when
    /// colFrame hits 0.
    /// </summary>
    public int visualFrame = 1;
    public int colFrame = 1;
    [NonSerialized]
    public float normalsRecalculateTimeLeft = 1f;
    [NonSerialized]
    public float Length_X;
    [NonSerialized]
    public float Width_Y;
    [NonSerialized]
    public int Num_X;
    [NonSerialized]
    public int Num_Y;
    [NonSerialized]
    public int ini_X;
    [NonSerialized]
    public int ini_Y;
    [NonSerialized]
    public int Tiles;
    [NonSerialized]
    public int Num_Tri;
    [NonSerialized]
    public int Mesh_ID;
    [NonSerialized]
    public DeformableMeshZone mParent;
    [NonSerialized]
    public List<MeshController> mNeighbors;
    [NonSerialized]
    public int MaxVisualFrame = 10;
    [NonSerialized]
    public int MaxColFrame = 10;
    
    [NonSerialized]
    public float NormalsRecalculateTime = 10f;

    private GameObject highResTile;
    private GameObject lowResTile;
    private MeshFilter highResMeshFilter;
    private MeshFilter lowResMeshFilter;
    private Mesh highResMesh;
    private Mesh lowResMesh;
    private Mesh lowResMeshCol;
    private MeshCollider coll;
    [NonSerialized]
    public Vector3[] vertices;
    private Vector3[] normals;
    /// <summary>
    /// Border vertices in ring order: the first row, then a left/right pair for each inner row,
    /// then the last row.
    /// </summary>
    private Vector3[] Seamsvertices;
    /// <summary>
    /// VertexModColor is the paint that mUpdate writes, and its alpha only ever rises.
    /// auxVertexModColor holds the colors from creation and is reused by UpdateMeshByVertexArray.
    /// </summary>
    private Color[] VertexModColor;
    private Color[] auxVertexModColor;
    [NonSerialized]
    public float ColorModFactor;

    
    /// <summary>
    /// Becomes true on the first visualFrame == 0 pass, and UpdateCollider does nothing until then.
    /// </summary>
    private bool meshReady;
    /// <summary>
    /// False when any vertex still moved in the latest interpolation step.
    /// </summary>
    private bool visualInterpolationFinished;
    
    [NonSerialized]
    public float col_factor;

    [NonSerialized] 
    public float totalSandManipulated;

    private Vector2[] uv;
    private Vector2[] uv2;
    private int[] triangles;
    private int[] triangles_col;
    private Vector4[] tangents;
    private Material _graphicMaterial;
    private PhysicMaterial _physicMaterial;

    public Material GraphicMaterial {
        get {
            return _graphicMaterial;
        }

        // Both mesh filters are dereferenced here, so this setter needs Initialize to have run.
        set {
            highResMeshFilter.GetComponent<Renderer> ().sharedMaterial = value;
            lowResMeshFilter.GetComponent<Renderer> ().sharedMaterial = value;
            _graphicMaterial = value;
        }
    }

    public PhysicMaterial PhysicMaterial {
        get {
            return _physicMaterial;
        }

        // The value is stored even when no collider exists yet, and Create_Mesh applies it to the
        // MeshCollider it adds.
        set {
            if (GetComponent<Collider> () != null) {
                GetComponent<Collider>().sharedMaterial = value;
            }
            _physicMaterial = value;
        }
    }

    public Mesh HighResMesh {
        get {
            return highResMesh;
        }

        set {
            highResMesh = value;
        }
    }

    public Mesh LowResMesh {
        get {
            return lowResMesh;
        }
    }

    public MeshFilter HighResMeshFilter {
        get {
            return highResMeshFilter;
        }
    }

    public MeshFilter LowResMeshFilter {
        get {
            return lowResMeshFilter;
        }
    }

    /// <summary>
    /// Index a is row-major, i * Num_X + j, like vertices, and is valid once Create_Mesh has
    /// allocated the arrays.
    /// </summary>
    public Vector4 Get_Tangent(long a) {
        return tangents[a];
    }

    public Vector4 Get_Normal(long a) {
        return normals[a];
    }

    public MeshFilter getHighResMeshFilter () {
        return highResMeshFilter;
    }
    /// <summary>
    /// The shared arrays must cover rows ini_x to ini_x + Num_Y - 1 and columns ini_y to ini_y +
    /// Num_X - 1.
    /// </summary>
    public void Initialize (ref float[,] vertexArray, ref VextexModification[,] vertexModified, int ini_x, int ini_y, DeformableMeshZone deformableMeshZone) {
        highResTile = new GameObject ();
        highResTile.transform.parent = transform;
        highResTile.transform.localPosition = new Vector3 (0, 0, 0);
        highResTile.AddComponent<MeshRenderer> ();
        highResMeshFilter = highResTile.AddComponent<MeshFilter> ();
        // Reading MeshFilter.mesh on a new filter creates a mesh instance, which this tile owns
        // and destroys in Dispose.
        highResMeshFilter.mesh.name = "SandDynamicMesh";
        highResMesh = highResMeshFilter.mesh;
        
        lowResTile = new GameObject ();
        lowResTile.transform.parent = transform;
        lowResTile.transform.localPosition = new Vector3 (0, 0, 0);
        lowResTile.AddComponent<MeshRenderer> ();
        lowResMeshFilter = lowResTile.AddComponent<MeshFilter> ();
        lowResMesh = lowResMeshFilter.mesh;
        // This mesh is separate from lowResMesh: it carries the coarse collision triangles over
        // the full-resolution vertices.
        lowResMeshCol = new Mesh();
        // The low-res tile starts inactive, and nothing in this class activates it, yet mUpdate
        // rebuilds its mesh on every step.
        lowResTile.SetActive (false);

        highResTile.name = name + "_highRes";
        lowResTile.name = name + "_lowRes";

        col_factor = deformableMeshZone.ColliderFactor;
        mParent = deformableMeshZone;
        mNeighbors = new List<MeshController>();
        // Num_Tri is 2 * (Num_X - 1)^2, for example 200 when Num_X is 11; it uses only Num_X.
        Num_Tri = Num_X - 1;
        Num_Tri *= Num_Tri;
        Num_Tri *= 2;
        highResMesh.Clear();
        gameObject.tag = "TileMesh";
        gameObject.layer = LayerMask.NameToLayer("P_SandTerrain");
        ini_X = ini_x;
        ini_Y = ini_y;
        // This is allocated before Create_Mesh and starts at zero, so any positive modification
        // value beats the alpha on the first paint check.
        VertexModColor = new Color[Num_X * Num_Y];
        Create_Mesh (ref vertexArray, ref vertexModified);
        // MarkDynamic tells Unity this vertex buffer will be rewritten often, as mUpdate does.
        highResMesh.MarkDynamic();
    }

    /// <summary>
    /// Frees the arrays, the three meshes made here, the collider, the filters and both child
    /// objects, so the tile cannot be used afterwards. DestroyImmediate frees them during this call
    /// rather than at the end of the frame.
    /// </summary>
    public void Dispose() {
        mNeighbors.Clear();
        mNeighbors = null;
        vertices = null;
        auxVertexModColor = null;
        uv = null;
        uv2 = null;
        tangents = null;
        normals = null;
        Seamsvertices = null;
        triangles = null;
        triangles_col = null;
        highResMesh.Clear();
        highResMesh.triangles = null;
        highResMesh.normals = null;
        DestroyImmediate(highResMesh);
        highResMesh = null;
        lowResMesh.Clear();
        lowResMesh.triangles = null;
        lowResMesh.normals = null;
        DestroyImmediate(lowResMesh);
        lowResMesh = null;
        lowResMeshCol.Clear();
        lowResMeshCol.triangles = null;
        lowResMeshCol.normals = null;
        DestroyImmediate(lowResMeshCol);
        lowResMeshCol = null;
        DestroyImmediate (coll);
        DestroyImmediate (highResMeshFilter);
        DestroyImmediate (lowResMeshFilter);
        highResMeshFilter = null;
        lowResMeshFilter = null;
        DestroyImmediate (lowResTile);
        DestroyImmediate (highResTile);
    }

    /// <summary>
    /// Each call moves every vertex by 1/visualFrame of its remaining gap to VertexArray, so
    /// heights land exactly on target at the step where visualFrame is 1.
    /// </summary>
    public void mUpdate(ref float[,] VertexArray, ref VextexModification[,] VertexModified) {

        visualInterpolationFinished = true;
        if (visualFrame >= 1) {

            for(int i = 0; i < mNeighbors.Count; i++) {
                if (visualFrame <= mNeighbors[i].visualFrame) {
                    // In this chained assignment the neighbour's counter drops to this tile's
                    // value while this tile's own value stays, so adjoining tiles reach their last
                    // step on the same call.
                    visualFrame = mNeighbors[i].visualFrame = visualFrame;
                }
            }
            // Reads the mesh's current vertices, which hold the heights from the previous step.
            vertices = highResMesh.vertices;
            for (int i = 0; i < Num_Y;i++) {
                for (int j = 0; j < Num_X;j++) {
                    // Example: y = 1.0, a target of 0.4 and visualFrame 3 give a step of 0.2 and y
                    // = 0.8. The next two calls step 0.2 again and end at 0.4.
                    float difference = (vertices[i * Num_X + j].y - VertexArray[ini_X + i, ini_Y + j])/ visualFrame;
                    if (difference != 0f) {
                        visualInterpolationFinished = false;
                    }
                    // x and z are rebuilt from the spacing each step, so only y carries state
                    // between calls.
                    vertices[i * Num_X + j].x = j*Length_X;
                    vertices[i * Num_X + j].y = vertices[i * Num_X + j].y - difference;
                    vertices[i * Num_X + j].z = i * Width_Y;
                    totalSandManipulated += difference;
                    // A vertex turns black and takes the modification value only when that value
                    // exceeds its current alpha, so alpha never falls.
                    if (mParent.m_paint&&VertexModified[ini_X + i, ini_Y + j].actualValue > VertexModColor[i * Num_X + j].a) {
                        VertexModColor[i * Num_X + j].r = 0;
                        VertexModColor[i * Num_X + j].g = 0;
                        VertexModColor[i * Num_X + j].b = 0;
                        VertexModColor[i * Num_X + j].a = VertexModified[ini_X + i, ini_Y + j].actualValue;
                    }

                    //Calculo para los vertices
                    if (i == 0) {
                        Seamsvertices[j] = vertices[j];
                    }
                    else if (i == Num_Y-1) {
                        Seamsvertices[j + 2 * (Num_Y - 2)+ Num_X] = vertices[i * Num_X + j];
                    }
                    else if (j == 0 || j == Num_X - 1) {
                        // j / (Num_X - 1) is 0 for the left edge and 1 for the right, which picks
                        // the slot within the row's pair.
                        Seamsvertices[Num_X+2 * (i - 1) + j / (Num_X - 1)] = vertices[i * Num_X + j];
                    }
                }
            }
            highResMesh.vertices = vertices;
            highResMesh.colors = VertexModColor;
            highResTile.layer = 0;
            // The low-res mesh is rebuilt from the vertices and colors just assigned.
            UpdateLowMesh();
        }
        // Runs on the call after the final step, when the countdown has reached 0.
        if (visualFrame == 0) {
            for (int i = 0; i < Num_Y; i++) {
                for (int j = 0; j < Num_X; j++) {
                    if(mParent.m_paint && VertexModified[ini_X + i, ini_Y + j].actualValue > VertexModColor[i * Num_X + j].a) {
                        VertexModColor[i * Num_X + j].r = 0;
                        VertexModColor[i * Num_X + j].g = 0;
                        VertexModColor[i * Num_X + j].b = 0;
                        // On this call alpha blends from prevValue toward actualValue by
                        // ColorModFactor.
                        VertexModColor[i * Num_X + j].a = Mathf.Lerp(VertexModified[ini_X + i, ini_Y + j].prevValue, VertexModified[ini_X + i, ini_Y + j].actualValue, ColorModFactor);
                    }
                }
            }
            highResMesh.vertices = vertices;
            highResMesh.colors = VertexModColor;
            highResMesh.RecalculateBounds();
            
            // The first settle marks the mesh ready and gives the collider real heights. Until
            // then the collider mesh holds the all-zero vertices from Create_Mesh.
            if (!meshReady) {
                meshReady = true;
                UpdateCollider();
            }
            
        }
        if (colFrame == 0) {
            // While heights are still moving, colFrame is raised back to 1 so the decrement below
            // leaves it at 0 and the check repeats on the next call.
            if (visualInterpolationFinished) {
                UpdateCollider();
            }
            else {
                colFrame++;
            }
        }

        if(normalsRecalculateTimeLeft <= 0) {
            // Unity recomputes the normals of both meshes, then recalculateNormalsUpdate replaces
            // the high-res normals with its grid-based ones.
            highResMesh.RecalculateNormals();
            lowResMesh.RecalculateNormals();
            recalculateNormalsUpdate();
            recalculateTangentsUpdate();
            normalsRecalculateTimeLeft = NormalsRecalculateTime;
        }
        
        // Once visualFrame and colFrame go negative, their branches above stop running until
        // Set_Dirty resets them.
        visualFrame--;
        colFrame--;
        normalsRecalculateTimeLeft -= Time.deltaTime;
    }

    /// <summary>
    /// Acts only when the flag changes. Either direction restarts both countdowns, and becoming
    /// dirty also refreshes the high-res bounds.
    /// </summary>
    public void Set_Dirty (bool _dirty) {
        if (dirty != _dirty) {
            dirty = _dirty;
            if (dirty && highResMesh) {
                highResMesh.RecalculateBounds();
        }
            visualFrame = MaxVisualFrame;
            colFrame = MaxColFrame;
        }
    }


    /// <summary>
    /// Each point maps to the index round(x / Length_X) * Num_X + round(z / Width_Y). Example:
    /// Length_X = Width_Y = 0.5, Num_X = 11 and a point at (1.0, y, 2.0) give 2 * 11 + 4 = 26.
    /// </summary>
    public void CrumbleMesh(List<Vector3> smoothPoints, float crumbleFactor) {
        int[] points = new int[smoothPoints.Count];
        for (int i = 0; i < points.Length; i++) {
            points[i] = Mathf.RoundToInt(smoothPoints[i].x / Length_X) * Num_X +
                        Mathf.RoundToInt(smoothPoints[i].z / Width_Y);
        }
        mParent.SetAuxValuesForSmooth(Mesh_ID, points, crumbleFactor);
        points = null;
    }

   
    /// <summary>
    /// Uses the same index formula as CrumbleMesh and returns the parent's result unchanged.
    /// </summary>
    public float SetPointInMesh (Vector3 relativePoint, float value_of_digg, bool smooth = false) {
        return mParent.SetPoint(Mesh_ID, Mathf.RoundToInt(relativePoint.x / Length_X) * Num_X + Mathf.RoundToInt(relativePoint.z / Width_Y), value_of_digg, smooth);
    }

    public void AddOrRemovePointInMesh(Vector3 relativePoint, float value_of_digg, bool smooth = false) {
        mParent.AddOrRemoveInPoint(Mesh_ID,Mathf.RoundToInt(relativePoint.x / Length_X) * Num_X + Mathf.RoundToInt(relativePoint.z / Width_Y), value_of_digg, smooth);
    }

    /// <summary>
    /// Writes heights straight into the high-res mesh and skips interpolation; an array whose
    /// length differs from the vertex count is ignored.
    /// </summary>
    public void UpdateMeshByVertexArray(float[] vertexarray) {
        Mesh mesh = highResMeshFilter.sharedMesh;
        mesh.MarkDynamic();
        Vector3[] meshVertices = mesh.vertices;
        if (vertexarray.Length != meshVertices.Length) {
            return;
        }
        for (int i = 0;i < vertexarray.Length;i++) {
            meshVertices[i].y = vertexarray[i];
        }
        mesh.vertices = meshVertices;
        mesh.uv = uv;
        mesh.colors = auxVertexModColor;
        highResTile.layer = 0;
        // These two helpers read the vertices field, which this method leaves unchanged.
        recalculateNormalsUpdate();
        recalculateTangentsUpdate();
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        coll.sharedMesh = null;
        Destroy (coll.sharedMesh);
        // The collider mesh gets the full-resolution vertices, while triangles_col still indexes
        // only the sampled subset.
        lowResMeshCol.vertices = highResMesh.vertices;
        coll.sharedMesh = lowResMeshCol;
    }
    
    private void Create_Mesh (ref float[,] VertexArray, ref VextexModification[,] VertexModified) {

        // Every per-vertex array is row-major: vertex (row i, column j) sits at i * Num_X + j.
        vertices = new Vector3[Num_X * Num_Y];
        auxVertexModColor = new Color[Num_X * Num_Y];
        uv = new Vector2[Num_X * Num_Y];
        uv2 = new Vector2[Num_X * Num_Y];

        tangents = new Vector4[Num_X*Num_Y];
        normals = new Vector3[Num_X * Num_Y];

        // Assigning the still-zero vertices sets the collider mesh's vertex count, so
        // triangles_col can be assigned below.
        lowResMeshCol.vertices = vertices;

        // Example with Num_X = Num_Y = 5: the first row fills slots 0-4, inner rows 1-3 fill 5-10
        // in pairs and the last row fills 11-15. The 4 * Num_X - 4 slots match this layout when
        // Num_Y equals Num_X.
        Seamsvertices = new Vector3[4 * Num_X - 4];
        for (int i = 0; i < Num_Y; i++) {
            for (int j = 0; j < Num_X; j++) {
                // VertexArray is read here as [x + i, y + j], the same as in mUpdate.
                vertices [i * Num_X + j] = new Vector3 (j * Length_X, VertexArray [ini_X + i, ini_Y + j], i * Width_Y);
                // Both UV sets run from 0 to 1 across the tile; for example, column 5 of 11 gives
                // u = 0.5.
                uv2[i * Num_X + j] = new Vector2((float)j / (float)(Num_X - 1), (float)i / (float)(Num_Y - 1));
                uv [i * Num_X + j] = new Vector2 (j / (1f * (Num_X - 1)), i / (1f * (Num_Y - 1)));

                // Without painting, auxVertexModColor stays (0,0,0,0) everywhere.
                if(mParent.m_paint) {
                    auxVertexModColor[i * Num_X + j] = new Color(0, 0, 0, VertexModified[ini_X + i, ini_Y + j].actualValue);
                }

                //Calculo para los vertices
                if (i == 0) {
                    Seamsvertices[j] = vertices[j];
                }
                else if (i == Num_Y - 1) {
                    Seamsvertices[j + 2 * (Num_Y - 2)+Num_X] = vertices[i * Num_X + j];
                }
                else if (j == 0 || j == Num_X - 1) {
                    Seamsvertices[Num_X+2 * (i - 1) + j / (Num_X - 1)] = vertices[i * Num_X + j];
                }
            }
        }
        highResMesh.colors = auxVertexModColor;
        highResMesh.vertices = vertices;
        highResMesh.uv = uv;

        // Each cell gets two triangles: with k = i * Num_X + j they are (k, k + Num_X, k + 1) and
        // (k + Num_X, k + Num_X + 1, k + 1).
        triangles = new int[(Num_X - 1) * (Num_Y - 1) * 6];
        int t_ini = 0;
        for (int i = 0; i < Num_Y - 1; i++) {
            for (int j = 0; j < Num_X - 1; j++) {
                triangles [t_ini++] = i * (Num_X) + j;
                triangles [t_ini++] = (i + 1) * (Num_X) + j;
                triangles [t_ini++] = i * (Num_X) + j + 1;
                triangles [t_ini++] = (i + 1) * (Num_X) + j;
                triangles [t_ini++] = (i + 1) * (Num_X) + j + 1;
                triangles [t_ini++] = i * (Num_X) + j + 1;
            }
        }

        int term = 0;
        double v1 = 0;
        double v2 = 0;
        // v1 (rows) and v2 (columns) step by col_factor over 0..1 and are scaled by Num_Y - 1 and
        // Num_X - 1 to pick vertices. Example: col_factor 0.25 with a 9 x 9 grid gives 16 quads
        // over every second vertex, the first using vertices 0, 2, 18 and 20.
        double c_f = col_factor;
        double x_f = (Num_X - 1);
        double y_f = (Num_Y - 1);
        float auxH = (((1/col_factor)+1f));
        float auxW = (((1/col_factor)+1f));
        // Sized (int)(1/col_factor + 1)^2 * 6, which is 150 in that example; slots the loops never
        // reach stay 0.
        triangles_col = new int[(int)auxH * (int)auxW * 6];
        for (v1 = 0; v1 < 1; v1+= c_f) {
            for (v2 = 0; v2 < 1 && term < triangles_col.Length; v2+= c_f) {
                triangles_col[term++] = (int)((int)(y_f * v1) * (Num_X) + x_f * v2);
                triangles_col[term++] = (int)((int)(y_f * (v1 + c_f)) * (Num_X) + x_f * v2);
                triangles_col[term++] = (int)((int)(y_f * v1) * (Num_X) + x_f * (v2 + c_f));
                triangles_col[term++] = (int)((int)(y_f * (v1 + c_f)) * (Num_X) + x_f * v2);
                triangles_col[term++] = (int)((int)(y_f * (v1 + c_f)) * (Num_X) + x_f * (c_f + v2));
                triangles_col[term++] = (int)((int)(y_f * v1) * (Num_X) + x_f * (v2 + c_f));
            }
        }

        highResMesh.triangles = triangles;
        lowResMeshCol.triangles = triangles_col;
        for (int i = 0; i < normals.Length;i++) {
            // Normals start flat and upward, and mUpdate's timer later replaces them with
            // grid-based ones.
            normals[i] = Vector3.up;
        }
        highResMesh.normals = normals;

        recalculateTangentsUpdate();

        // The collider sits on this GameObject, which carries the TileMesh tag and the
        // P_SandTerrain layer.
        coll = gameObject.AddComponent<MeshCollider>();
        coll.sharedMesh = null;
        coll.sharedMesh = lowResMeshCol;
        coll.sharedMesh.RecalculateBounds();
        // Applies any PhysicMaterial set before Initialize; later sets go through the property,
        // which now finds this collider.
        coll.sharedMaterial = _physicMaterial;
    }

    private void UpdateCollider() {
        if (coll != null && meshReady) {
            // Clearing sharedMesh and assigning it again makes the MeshCollider rebuild from the
            // new vertices.
            coll.sharedMesh = null;
            Destroy (coll.sharedMesh);
            lowResMeshCol.vertices = vertices;
            coll.sharedMesh = lowResMeshCol; 
            dirty = false;
        }
    }

    /// <summary>
    /// Each tangent is the edge to the next column (+x), with w fixed at 1. The last column uses
    /// the edge from the previous column only when i - 1 &gt; 0, so with Num_X = 2 it stays zero.
    /// </summary>
    private void recalculateTangentsUpdate() {
        for (int i = 0; i < Num_X; i++) {
            for (int j = 0; j < Num_Y; j++) {
                Vector3 actual_vertex_tangent = Vector3.zero;
                if (i < Num_X-1) {
                    actual_vertex_tangent = vertices[j * Num_X + i + 1] - vertices[j * Num_X + i];
                }
                else if (i-1 > 0) {
                    actual_vertex_tangent = vertices[j * Num_X + i] - vertices[j * Num_X + i - 1];
                }

                tangents[j * Num_X + i] = new Vector4(actual_vertex_tangent.x, actual_vertex_tangent.y, actual_vertex_tangent.z, 1f);
            }
        }
        highResMesh.tangents = tangents;
    }

    /// <summary>
    /// The normal is Cross(W, H), where H is the edge along +x and W the edge along +z. On a flat
    /// grid this gives (0, Length_X * Width_Y, 0): it points up but is not normalised.
    /// </summary>
    private void recalculateNormalsUpdate() {
        for (int i = 0; i < Num_X; i++) {
            for (int j = 0; j < Num_Y; j++) {
                Vector3 actual_normal = Vector3.zero;
                Vector3 nextTangentH = Vector3.forward;
                Vector3 nextTangentW = Vector3.left;
                if (i < Num_X - 1) {

                    nextTangentH = vertices[j * Num_X + i + 1] - vertices[j * Num_X + i];
                    if (j < Num_Y-1) {
                        nextTangentW = vertices[(j+1) * Num_X + i] - vertices[j * Num_X + i];
                    }
                    else if( j-1 > 0) {
                        nextTangentW = vertices[j * Num_X + i] - vertices[(j - 1) * Num_X + i];
                    }

                    actual_normal = Vector3.Cross(nextTangentW, nextTangentH);
                }
                else if (i - 1 > 0) {
                    nextTangentH = vertices[j * Num_X + i] - vertices[j * Num_X + i - 1];
                    if (j < Num_Y - 1) {
                        nextTangentW = vertices[(j + 1) * Num_X + i - 1] - vertices[j * Num_X + i - 1];
                    }
                    else if (j - 1 > 0) {
                        nextTangentW = vertices[j * Num_X + i - 1] - vertices[(j - 1) * Num_X + i - 1];
                    }

                    actual_normal = Vector3.Cross(nextTangentW, nextTangentH);
                }

                normals[j * Num_X + i] = actual_normal;
            }
        }
        highResMesh.normals = normals;
    }

    //Returns positive if CCW, negative if not
    int signo_area(Vector2 P0, Vector2 P1, Vector2 P2) {
        // test is twice the triangle's signed area (shoelace formula), and collinear points give
        // 0, which returns 1. Example: (0,0), (1,0), (0,1) gives test = 1.
        float test = (1f * P1.x * P2.y) + (1f * P2.x * P0.y) + (1f * P0.x * P1.y) - (1f * P1.x * P0.y) - (1f * P0.x * P2.y) - (1f * P2.x * P1.y);
        if (test >= 0f) 
            return 1;
        else
            return -1;
    }

    private void UpdateLowMesh() {
            CreateLowPolyMesh();
    }

    /// <summary>
    /// Samples every 5th vertex on both axes and adds one more row and column at the far edge when
    /// (Num_X - 1) is not a multiple of 5. Num_X = 11 samples 0, 5 and 10; Num_X = 13 samples 0, 5,
    /// 10 and 12.
    /// </summary>
    private void CreateLowPolyMesh() {
        int reducFactor = 5;
        int remain = 0;
        int LowVertexLength = Num_X;
        int LowVertexWidth = (Num_X - 1) / reducFactor + 1;
        if ((remain = (Num_X - 1) % reducFactor) > 0) {
            LowVertexWidth = LowVertexWidth + 1;
        }
        // Both axes are sized from Num_X.
        int vLowLength = LowVertexWidth * LowVertexWidth;
        Vector3[] LowResVertices = new Vector3[vLowLength];
        Vector4[] LowTangents = new Vector4[vLowLength];
        Vector2[] LowUvs = new Vector2[vLowLength];
        Color[] LowVertexColor = new Color[vLowLength];
        for (int h = 0; h < LowVertexWidth; h++) {
            for(int w = 0; w < LowVertexWidth; w++) {
                if (remain > 0) {
                    int r_smll_w = 0, r_smll_h = 0;
                    int fixedh = h;
                    int fixedw = w;
                    if (h == LowVertexWidth - 1) {
                        r_smll_h = remain;
                        fixedh = h - 1;
                    }
                    if (w == LowVertexWidth -1) {
                        r_smll_w = remain;
                        fixedw = w - 1;
                    }
                    // For the extra row or column the index steps back one sample and adds remain:
                    // with Num_X = 13, w = 3 gives column 2 * 5 + 2 = 12.
                    int actual_point = fixedh * LowVertexLength * reducFactor + fixedw * reducFactor + r_smll_w + r_smll_h * LowVertexLength;
                    LowResVertices[h * LowVertexWidth + w] = vertices[actual_point];
                    LowVertexColor[h * LowVertexWidth + w] = highResMesh.colors[actual_point];
                }
                else {
                    LowResVertices[h * LowVertexWidth + w] = vertices[h * LowVertexLength * reducFactor + w * reducFactor];
                    LowVertexColor[h * LowVertexWidth + w] = highResMesh.colors[h * LowVertexLength * reducFactor + w * reducFactor];
                }
                // UVs come from position over the tile's extent, so they equal the high-res UVs at
                // each sampled vertex.
                LowUvs[h * LowVertexWidth + w] = new Vector2(LowResVertices[h * LowVertexWidth + w].x / ((Num_X - 1) * Length_X), LowResVertices[h * LowVertexWidth + w].z / ((Num_Y - 1) * Width_Y));
            }
        }

        lowResMesh.MarkDynamic();
        // Vertices are set before triangles because the mesh rejects triangle indices beyond its
        // vertex count.
        lowResMesh.vertices = LowResVertices;

        // Room is reserved for one quad per vertex; quads for the last row and column are skipped
        // and their slots stay 0. The winding matches the high-res mesh.
        int[] tris = new int[vLowLength * 2 * 3];
        int i1,i2,i3;
        
        for( int i = 0; i < vLowLength - LowVertexWidth; i++) {
            if ((i + 1) % LowVertexWidth != 0) {
                i1 = i;
                i2 = i + 1;
                i3 = i + LowVertexWidth;
                
                tris[i * 6] = i1;
                tris[i * 6 + 1] = i3;
                tris[i * 6 + 2] = i2;
                
                i1 = (i + 1);
                i2 = (i + LowVertexWidth + 1);
                i3 = (i + LowVertexWidth);

                tris[i * 6 + 3] = i1;
                tris[i * 6 + 4] = i3;
                tris[i * 6 + 5] = i2;
            }
        }
        lowResMesh.triangles = tris;

        lowResMesh.RecalculateNormals();

        // Uses the same tangent rule as recalculateTangentsUpdate, on the sampled grid.
        for (int i = 0; i < LowVertexWidth; i++) {
            for (int j = 0; j < LowVertexWidth; j++) {
                Vector3 actual_vertex_tangent = Vector3.zero;
                if (i < LowVertexWidth - 1) {
                    actual_vertex_tangent = LowResVertices[j * LowVertexWidth + i + 1] - LowResVertices[j * LowVertexWidth + i];
                }
                else if (i - 1 > 0) {
                    actual_vertex_tangent = LowResVertices[j * LowVertexWidth + i] - LowResVertices[j * LowVertexWidth + i - 1];
                }
                LowTangents[j * LowVertexWidth + i] = new Vector4(actual_vertex_tangent.x, actual_vertex_tangent.y, actual_vertex_tangent.z, 1f);
            }
        }
        lowResMesh.tangents = LowTangents;
        lowResMesh.uv = LowUvs;
        lowResMesh.colors = LowVertexColor;

    }
}
