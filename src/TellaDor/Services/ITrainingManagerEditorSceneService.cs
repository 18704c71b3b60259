using TMCommand;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The Training Manager editor's scene, where items are placed: the item selection, the
    /// options panel shown for it and the move gizmo.
    /// </summary>
    public interface ITrainingManagerEditorSceneService : ISceneService
    {
        GameObject CreateItem(GameObject prefab, TMItemType type, Vector3 ground, Quaternion q);

        PanelController ItemOptionsPanel { get; set; }

        bool IsItemSelected();

        void HideItemOptionsPanel();

        void ShowMoveGizmo(GameObject targetObject);
    }
}
