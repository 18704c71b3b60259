using Tellador.DynamicObject.AGX;
using UnityEngine;

/// <summary>
/// The pallet of eight split boxes: its pallet set, with its collider, and its tags.
/// </summary>
[ResourceAsset("Prefabs/Pallet Of Packages (Splitted) 8 Boxes")]
public class SplitBoxesPalletPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("Pallet Of Packages (Splitted) 8 Boxes");
        gameObject.AddComponent<MultiTag>();
        var set = new GameObject("PalletSet");
        set.transform.SetParent(gameObject.transform, false);
        set.AddComponent<PalletSet>();
        set.AddComponent<BoxCollider>().size = new Vector3(1.2f, 1f, 0.8f);
        return gameObject;
    }
}
