/*
 * Each class here only adds its own ResourceAsset path and keeps the inherited Build, which reads
 * the attribute of the runtime type with inheritance off, so it takes the subclass's path rather
 * than the base one and names the root after the text following the first slash.
 */
using UnityEngine;

/// <summary>
/// The pallets of the other kinds a Training Manager exercise names (TMPalletController.PalletType),
/// built as the split boxes' pallet under their own names.
/// </summary>
[ResourceAsset("Prefabs/Pallet Of Barrels (Normal Weight)")]
public class NormalBarrelsPalletPrefab : SplitBoxesPalletPrefab
{
}

[ResourceAsset("Prefabs/Pallet Of Barrels (Heavy Weight)")]
public class HeavyBarrelsPalletPrefab : SplitBoxesPalletPrefab
{
}

[ResourceAsset("Prefabs/Pallet Of Packages (Merged) (Normal Weight)")]
public class NormalMergedBoxesPalletPrefab : SplitBoxesPalletPrefab
{
}

[ResourceAsset("Prefabs/Pallet Of Packages (Merged) (Heavy Weight)")]
public class HeavyMergedBoxesPalletPrefab : SplitBoxesPalletPrefab
{
}

[ResourceAsset("Prefabs/Pallet Of Packages Tall (Merged) (Heavy Weight) Wrapped")]
public class TallWrappedPalletPrefab : SplitBoxesPalletPrefab
{
}

[ResourceAsset("Prefabs/Pallet Of Packages_Tall (Merged)")]
public class TallPalletPrefab : SplitBoxesPalletPrefab
{
}

/// <summary>
/// Building this gives a root named "Pallet Of Tubes", with the same PalletSet child and 1.2 by 1
/// by 0.8 collider as the other pallets here.
/// </summary>
[ResourceAsset("Prefabs/Pallet Of Tubes")]
public class TubesPalletPrefab : SplitBoxesPalletPrefab
{
}

[ResourceAsset("Prefabs/Reel_Pallet_PF")]
public class ReelPalletPrefab : SplitBoxesPalletPrefab
{
}

[ResourceAsset("Prefabs/Pallet Empty AGX")]
public class EmptyPalletPrefab : SplitBoxesPalletPrefab
{
}
