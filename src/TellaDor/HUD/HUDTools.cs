using UnityEngine;

namespace TellaDor.HUD
{
    public static class HUDTools
    {
        public static void SetActive(GameObject gameObject, bool active)
        {
            if (gameObject.activeSelf != active)
            {
                gameObject.SetActive(active);
            }
        }

        public static bool GetActive(GameObject gameObject)
        {
            return gameObject.activeInHierarchy;
        }

        public static void DestroyImmediate(GameObject gameObject)
        {
            Object.DestroyImmediate(gameObject);
        }
    }
}
