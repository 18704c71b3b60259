using TellaDor.HUD.Prefabs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the pieces the Training Manager editor's prefabs are made of: canvases, labels, input
/// fields and buttons whose click calls a method of a component, as a prefab's saved call does.
/// </summary>
public static class EditorPrefabs
{
    public static GameObject Canvas(Component parent, string name, bool active = true)
    {
        GameObject canvas = HudPrefabs.Child(parent, name);
        canvas.AddComponent<Canvas>();
        canvas.SetActive(active);
        return canvas;
    }

    public static Button Button(Component parent, string name, string label, Object target, string method, object argument = null)
    {
        GameObject button = HudPrefabs.Child(parent, name);
        button.AddComponent<Image>();
        HudPrefabs.Child(button.transform, "Label").AddComponent<Text>().text = label;
        Button component = button.AddComponent<Button>();
        if (target != null)
        {
            component.onClick.AddPersistentListener(target, method, argument);
        }
        return component;
    }

    public static TMP_InputField Field(Component parent, string name)
    {
        return HudPrefabs.Child(parent, name).AddComponent<TMP_InputField>();
    }

    public static TextMeshProUGUI Label(Component parent, string name)
    {
        return HudPrefabs.Child(parent, name).AddComponent<TextMeshProUGUI>();
    }
}
