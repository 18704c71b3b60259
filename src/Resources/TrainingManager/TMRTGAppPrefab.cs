using RTG;
using UnityEngine;

/// <summary>
/// The transform gizmos' app, which updates them, with the camera it focuses.
/// </summary>
[ResourceAsset("Prefabs/tm_RTGApp")]
public class TMRTGAppPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("tm_RTGApp", typeof(RTGApp));
        new GameObject("RTFocusCamera").AddComponent<RTFocusCamera>().transform.SetParent(gameObject.transform, false);
        return gameObject;
    }
}
