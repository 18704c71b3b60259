/*
 * Shows a "Spawning ..." popup when the start-spawn signal fires and closes all popups on the
 * end-spawn signal, after registering itself with the GUI service. The start popup is suppressed
 * until the orchestrator raises OnLoadComplete, which the constructor hooks.
 */
using Zenject;
using TellaDor;
using TellaDor.Exceptions;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine.Events;


public class SceneGUIService : AbstractService, ISceneGUIService
{
    private readonly IGUIService _guiService;
    private StartSpawnSignal _startSpawnSignal;
    private EndSpawnSignal _endSpawnSignal;
    private bool _initializationReady;

    public override event ServiceReady OnServiceReady;
    public override event ServiceInitializationFailed OnServiceFailed;
    public DiContainer Container { get; private set; }

    public SceneGUIService(ServiceHelper serviceHelper, DiContainer container, IGUIService guiService, StartSpawnSignal startSpawnSignal, EndSpawnSignal endSpawnSignal, IOrchestrator orchestrator) : base(serviceHelper)
    {
        Container = container;
        _guiService = guiService;
        // Nothing here resets this flag, so once loading has completed every later start signal
        // shows the popup.
        orchestrator.OnLoadComplete += () => { _initializationReady = true; };
        _startSpawnSignal = startSpawnSignal;
        _endSpawnSignal = endSpawnSignal;
    }

    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        // A repeated initialization reports failure and skips the registration and signal
        // listeners.
        if (CheckInstance())
        {
            OnServiceFailed?.Invoke(this, ServiceId.SmkService, SmkErrors.CommonErrorCodes.ServiceInitializedTwice,
                string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
            return;
        }
        _guiService.SubscribeSceneGUI(this);
        _startSpawnSignal.Listen(ShowBeginSpawnPopup);
        _endSpawnSignal.Listen(HideSpawnPopup);
        IsServiceReady = true;
        if ( ObjectUtil.IsNotNull(OnServiceReady) )
        {
            OnServiceReady(this);
        }
    }

    private void HideSpawnPopup()
    {
        // Closes every open popup, not only the spawn one.
        _guiService.CloseAllPopups();
    }
    private void ShowBeginSpawnPopup()
    {
        if (_initializationReady == false) return;
        _guiService.ShowPopup(new PopUpData((int)TellaDor.Services.StringSubstitutionKeys.Remarks, "Spawning ..."));
    }
    
    public void FinalizeInScene()
    {

    }

    public void OnExerciseEndInScene()
    {
        // Only clears the ready flag; nothing here removes the signal listeners or the GUI
        // registration.
        IsServiceReady = false;
    }
}
