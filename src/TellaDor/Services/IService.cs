namespace TellaDor.Services
{
    public delegate void ServiceReady(IService service);

    public delegate void ServiceInitializationFailed(IService service, int groupCode, int errorCode, string reason);

    public interface IService
    {
        string ServiceName { get; }

        bool IsServiceReady { get; }

        event ServiceReady OnServiceReady;

        event ServiceInitializationFailed OnServiceFailed;
    }

    public interface ISceneService : IService
    {
        void InitializeInScene(IExerciseConfiguration exerciseConfiguration);

        void OnExerciseEndInScene();

        void FinalizeInScene();
    }
}
