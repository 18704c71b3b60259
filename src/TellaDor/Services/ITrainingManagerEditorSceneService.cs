using TMCommand;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The Training Manager editor's scene, where items are placed.
    /// </summary>
    public interface ITrainingManagerEditorSceneService : ISceneService
    {
        GameObject CreateItem(GameObject prefab, TMItemType type, Vector3 ground, Quaternion q);
    }
}
