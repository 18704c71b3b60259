/*
 * Every frame, copies only the alpha of one UI Graphic's color onto another and keeps the target's
 * RGB.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicAlphaColorCopier : MonoBehaviour {
    [SerializeField] private Graphic fromGraphic;
    [SerializeField] private Graphic toGraphic;

    void Update() {
        Color color = toGraphic.color;
        color.a = fromGraphic.color.a;
        toGraphic.color = color;
    }
}
