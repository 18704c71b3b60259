// Stand-in for UnityEngine.UI: the canvas (with its target display and render mode) and the canvas group that fades and blocks input.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        WorldSpace
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        public RenderMode renderMode { get; set; }

        public int targetDisplay { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;
    }
}
