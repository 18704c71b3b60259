// Stand-in for the minimap asset: the map over the scene, its camera, and the items created on it, each icon placed every frame at its target's position on the map.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace minimap
{
    public class LogicMinimap : MonoBehaviour
    {
        public RectTransform MMUIRoot;
        public Canvas MapCanvas;
        public MinimapDragArea DragArea;
        public Camera MinimapCamera;

        /// <summary>
        /// Map units per world metre.
        /// </summary>
        public float Scale = 1f;

        private readonly List<KeyValuePair<bl_MMItemInfo, RectTransform>> _items = new List<KeyValuePair<bl_MMItemInfo, RectTransform>>();

        public void Init()
        {
        }

        /// <summary>
        /// Adds the item's icon under the map's UI root.
        /// </summary>
        public void CreateNewItem(bl_MMItemInfo item)
        {
            var icon = new GameObject("Icon " + (item.Target != null ? item.Target.name : string.Empty), typeof(RectTransform));
            icon.transform.SetParent(MMUIRoot, false);
            icon.AddComponent<Image>().sprite = item.Icon;
            _items.Add(new KeyValuePair<bl_MMItemInfo, RectTransform>(item, (RectTransform)icon.transform));
            Place(item, (RectTransform)icon.transform);
        }

        private void LateUpdate()
        {
            _items.ForEach(i => Place(i.Key, i.Value));
        }

        private void Place(bl_MMItemInfo item, RectTransform icon)
        {
            if (item.Target != null)
            {
                Vector3 offset = item.Target.position - transform.position;
                icon.anchoredPosition = new Vector2(offset.x, offset.z) * Scale;
            }
        }
    }
}
