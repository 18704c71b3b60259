using UnityEngine;

namespace TrainingManager
{
    /// <summary>
    /// A pallet placed in the editor, of one of the kinds the product offers.
    /// </summary>
    public class TMPalletController : MonoBehaviour
    {
        public enum PalletType
        {
            SPLIT_8BOXES,
            NORMAL_BARRELS,
            HEAVY_BARRELS,
            NORMAL_MERGEDBOXES,
            HEAVY_MERGEDBOXES,
            TALL_WRAPPED,
            TALL,
            TUBES,
            REEL,
            EMPTY
        }
    }
}
