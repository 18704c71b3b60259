using UnityEngine;

namespace PathFinding
{
    /// <summary>
    /// A path-finding graph stored as an asset.
    /// </summary>
    public class GraphAsset : ScriptableObject
    {
    }
}
