using TMCommand;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The Training Manager editor's scene: items placed, edited and undone.
    /// </summary>
    public interface ITrainingManagerEditorSceneService : ISceneService
    {
        GameObject CreateItem(GameObject prefab, TMItemType type, Vector3 ground, Quaternion q);
        void Execute(ITMCommand command);
        void Undo();
        void Redo();
    }
}
