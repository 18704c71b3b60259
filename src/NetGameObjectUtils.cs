using UnityEngine;
using UnityEngine.Networking;
public static class NetGameObjectUtils
{
    public static bool IsNetGameObject(GameObject go) => go.GetComponent<NetworkIdentity>() != null;

    /// <summary>
    /// A network object spawned at runtime, not a scene object.
    /// </summary>
    public static bool IsRuntimeNetObject(GameObject go) => IsNetGameObject(go) && !go.GetComponent<NetworkIdentity>().sceneObject;

    /// <summary>
    /// Syncs the child's transform through the network object it belongs to.
    /// </summary>
    public static void AddNetChild(GameObject parent, GameObject child, bool syncRotation)
    {
        NetworkTransformChild transformChild = parent.AddComponent<NetworkTransformChild>();
        transformChild.target = child.transform;
        transformChild.syncRotation = syncRotation;
    }
}
