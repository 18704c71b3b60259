/*
 * Scene service that exposes the scenery's cargo manager.
 */
namespace TellaDor.Services
{
    public interface IMiningOperationsService : ISceneService
    {
        ISceneryCargoManager GetCargoManager();
    }
}
