/*
 * Static helpers for toggling, instantiating and destroying UI GameObjects.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public static class HUDTools
    {
        public static void SetActive(GameObject gameObject, bool active)
        {
            // Compares activeSelf, the object's own flag, while GetActive reads activeInHierarchy,
            // which is also false under an inactive parent.
            if (gameObject.activeSelf != active)
            {
                gameObject.SetActive(active);
            }
        }

        public static bool GetActive(GameObject gameObject)
        {
            return gameObject.activeInHierarchy;
        }

        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            GameObject child = Object.Instantiate(prefab, parent.transform);
            // The clone is activated even when the prefab was saved inactive.
            child.SetActive(true);
            return child;
        }

        public static void DestroyChildren(Transform parent)
        {
            // DestroyImmediate removes child 0 at once, so childCount falls on each pass; a
            // deferred Destroy would keep the loop running forever.
            while (parent.childCount > 0)
            {
                Object.DestroyImmediate(parent.GetChild(0).gameObject);
            }
        }

        public static void DestroyImmediate(GameObject gameObject)
        {
            Object.DestroyImmediate(gameObject);
        }
    }
}
