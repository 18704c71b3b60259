using UnityEngine;

/// <summary>
/// The Training Manager editor's menu of items to add, with a button per kind of item.
/// </summary>
public class AddItemController : MonoBehaviour
{
    public GameObject PalletButton;
    public GameObject AssetButton;
    public GameObject LogSimAssetButton;
}
