using RouteCreator;
using TMCommand;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The Training Manager editor's scene, where items are placed as edits that can be undone:
    /// the item selection, the options panel shown for it and the move gizmo.
    /// </summary>
    public interface ITrainingManagerEditorSceneService : ISceneService, IRouteEditor
    {
        GameObject CreateItem(GameObject prefab, TMItemType type, Vector3 ground, Quaternion q);


        void Execute(ITMCommand command);

        void createLine(Vector3 initPos);

        void crateFreeRoute(Vector3 initPos);

        void CreateUserVehicleRoute();

        void Undo();

        void Redo();

        bool GizmoShowing { get; }

        bool IsItemSelected();

        void HideItemOptionsPanel();

        void ShowMoveGizmo(GameObject targetObject);

        void ShowRotationGizmo(GameObject targetObject);

        void ShowScaleGizmo(GameObject targetObject);
    }
}
