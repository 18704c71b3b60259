using Tellador.DynamicObject.AGX;
using UnityEngine;

/// <summary>
/// The pallet of eight split boxes: its pallet set, with its collider, and its tags. The other
/// pallets are built alike, each named after the resource it is registered as.
/// </summary>
[ResourceAsset("Prefabs/Pallet Of Packages (Splitted) 8 Boxes")]
public class SplitBoxesPalletPrefab : IResourceBuilder
{
    public Object Build()
    {
        var path = ((ResourceAssetAttribute)GetType().GetCustomAttributes(typeof(ResourceAssetAttribute), false)[0]).Path;
        var gameObject = new GameObject(path.Substring(path.IndexOf('/') + 1));
        gameObject.AddComponent<MultiTag>();
        var set = new GameObject("PalletSet");
        set.transform.SetParent(gameObject.transform, false);
        set.AddComponent<PalletSet>();
        set.AddComponent<BoxCollider>().size = new Vector3(1.2f, 1f, 0.8f);
        return gameObject;
    }
}
