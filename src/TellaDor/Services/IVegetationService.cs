/*
 * Scene service that cameras are added to and removed from one at a time.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public interface IVegetationService : ISceneService
    {
        void AddCamera(Camera camera);

        void RemoveCamera(Camera camera);
    }
}
