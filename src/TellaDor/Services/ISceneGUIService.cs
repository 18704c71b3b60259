using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// The scene's side of the GUI: the container that builds the screens shown in the scene.
    /// </summary>
    public interface ISceneGUIService : ISceneService
    {
        DiContainer Container { get; }
    }
}
