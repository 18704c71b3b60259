// Stand-in for UnityEngine.UI: the renderer, drawing the visible canvases as text lines.
using System;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// One block per enabled root canvas, in creation order: its display and name, then its visible
    /// texts, images and controls (none under a canvas group of alpha 0); the selected control is
    /// marked with "&gt;", and a control of a world-space canvas is drawn where its camera sees it on
    /// the screen ("at (x, y)").
    /// </summary>
    public static class UIRenderer
    {
        private static string s_Last = string.Empty;

        static UIRenderer()
        {
            EngineLoop.Resetting += () => s_Last = string.Empty;
        }

        public static string Render()
        {
            StringBuilder text = new StringBuilder();
            foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>().Where(c => c.enabled && (c.transform.parent == null || c.transform.parent.GetComponentInParent<Canvas>() == null)))
            {
                CanvasGroup group = canvas.GetComponent<CanvasGroup>();
                text.AppendLine("== Display " + canvas.targetDisplay + ": " + canvas.name + (group != null && group.alpha < 1f ? " (dimmed)" : string.Empty) + " ==");
                Draw(canvas.transform, text);
            }
            return text.ToString();
        }

        public static void Draw()
        {
            string now = Render();
            if (now != s_Last)
            {
                s_Last = now;
                Console.Write(now.Length > 0 ? now : "== nothing shown ==" + Environment.NewLine);
            }
        }

        private static bool OnWorldCanvas(Transform control)
        {
            Canvas canvas = control.GetComponentInParent<Canvas>();
            return canvas != null && canvas.renderMode == RenderMode.WorldSpace && canvas.worldCamera != null;
        }

        /// <summary>
        /// The pixel where a control of a world-space canvas is drawn, as its canvas's camera sees
        /// it; null for a control of another canvas or out of the screen.
        /// </summary>
        public static Vector2? ScreenPoint(Transform control)
        {
            if (!OnWorldCanvas(control))
            {
                return null;
            }
            Vector3 point = control.GetComponentInParent<Canvas>().worldCamera.WorldToScreenPoint(control.position);
            Vector2 pixel = new Vector2(Mathf.Round(point.x), Mathf.Round(point.y));
            return point.z > 0f && new Rect(0f, 0f, Screen.width, Screen.height).Contains(pixel) ? pixel : (Vector2?)null;
        }

        private static void Draw(Transform parent, StringBuilder text)
        {
            CanvasGroup group = parent.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0f)
            {
                return;
            }
            Selectable selectable = parent.GetComponent<Selectable>();
            if (selectable != null)
            {
                Vector2? point = ScreenPoint(parent);
                if (point == null && OnWorldCanvas(parent))
                {
                    return;
                }
                bool selected = EventSystem.current != null && EventSystem.current.currentSelectedGameObject == parent.gameObject;
                string value = selectable is InputField field ? "<" + field.text + ">"
                    : selectable is TMPro.TMP_Dropdown dropdown ? "<" + (dropdown.value >= 0 && dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : string.Empty) + ">"
                    : string.Join(" ", parent.GetComponentsInChildren<Text>().Select(t => t.text));
                value = point == null ? value : (value + " at (" + point.Value.x + ", " + point.Value.y + ")").TrimStart();
                text.AppendLine((selected ? "> [" : "  [") + parent.name + "] " + value + (selectable is Toggle toggle && toggle.isOn ? " (on)" : string.Empty) + (selectable.IsInteractable() ? string.Empty : " (disabled)"));
                return;
            }
            Text line = parent.GetComponent<Text>();
            TMPro.TMP_Text tmpLine = parent.GetComponent<TMPro.TMP_Text>();
            Image image = parent.GetComponent<Image>();
            if (line != null && !string.IsNullOrEmpty(line.text) && line.color.a > 0f)
            {
                text.AppendLine("  " + line.text);
            }
            else if (tmpLine != null && !string.IsNullOrEmpty(tmpLine.text))
            {
                text.AppendLine("  " + System.Text.RegularExpressions.Regex.Replace(tmpLine.text, "<[^>]*>", string.Empty));
            }
            else if (image != null && image.enabled && image.color.a > 0f && (image.sprite != null || image.material != null))
            {
                text.AppendLine("  (image " + (image.sprite != null ? image.sprite.name : image.material.name) + ")");
            }
            for (int i = 0; i < parent.childCount; i++)
            {
                if (parent.GetChild(i).gameObject.activeSelf)
                {
                    Draw(parent.GetChild(i), text);
                }
            }
        }
    }
}
