// Stand-in for UnityEngine.UI: the renderer, drawing the visible canvases as text lines.
using System;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// One block per enabled root canvas, in creation order: its display and name, then its visible
    /// texts, images and controls; the selected control is marked with "&gt;".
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

        private static void Draw(Transform parent, StringBuilder text)
        {
            Selectable selectable = parent.GetComponent<Selectable>();
            if (selectable != null)
            {
                bool selected = EventSystem.current != null && EventSystem.current.currentSelectedGameObject == parent.gameObject;
                string value = selectable is InputField field ? "<" + field.text + ">" : string.Join(" ", parent.GetComponentsInChildren<Text>().Select(t => t.text));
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
