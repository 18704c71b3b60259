using minimap;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Marks a place of the scenery that the minimap shows, with its item.
    /// </summary>
    public class PointOfInterestDescriptor : MonoBehaviour
    {
        public bl_MMItemInfo ItemInfo;
    }
}
