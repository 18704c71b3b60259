using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The Training Manager editor scene as the route editors use it: the item selection, the
    /// options panel shown for it and the move gizmo.
    /// </summary>
    public interface ITrainingManagerEditorSceneService
    {
        PanelController ItemOptionsPanel { get; set; }
        bool IsItemSelected();
        void HideItemOptionsPanel();
        void ShowMoveGizmo(GameObject targetObject);
    }
}
