/*
 * Drives the runtime editor's toolbar: camera modes, scroll zoom, layer toggles, undo/redo,
 * validation and save, and quit. Construct hides the canvas and subscribes to two one-shot events.
 * The scenery-ready handler stores the height range and unlocks zooming. The orchestrator load
 * handler collects the building and vegetation objects, applies the initial zoom if scenery is
 * already ready, records the default camera position and shows the canvas. Open develop panels,
 * the item panel flag and the scene service's gizmo state together decide which buttons are
 * interactable and whether keyboard and mouse input maps are on.
 */
using System.Collections.Generic;
using System.Linq;
using TrainingManager.Signals;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services;
using TellaDor.Services.SceneryService;
using TellaDor.Configuration;
using TellaDor.Services.TrainingManager;

public partial class TMRuntimeMenu : MonoBehaviour, IPointerClickHandler
{
    public GameObject canvas;

    [Header("Develop")]
    [SerializeField] 
    private GameObject programPanel; 
    [SerializeField] 
    private GameObject locutionsPanel;

    [SerializeField] 
    private MojoRuntimeController _tmRuntimeController;
    [SerializeField]
    private MojoUserVehicleController _tmUserVehicleController;
    
    [SerializeField]
    private Button button2DView;
    [SerializeField]
    private Button button3DView;
    [SerializeField]
    private Button buttonUndo;
    [SerializeField]
    private Button buttonRedo;
    [SerializeField]
    private Button buttonDevelop;
    [SerializeField]
    private Button buttonLocutions;

    [Header("Validation")]
    [SerializeField]
    private Image validationButtonImage;
    [SerializeField]
    private Sprite validationSprite;
    [SerializeField]
    private Sprite validationCheckedSprite;

    [Header("Layers")]
    [SerializeField]
    private Image vegetationLayerIcon;
    [SerializeField]
    private Image buildingsLayerIcon;
    [SerializeField]
    private Sprite vegetationOnSprite;
    [SerializeField]
    private Sprite vegetationOffSprite;
    [SerializeField]
    private Sprite buildingsOnSprite;
    [SerializeField]
    private Sprite buildingsOffSprite;

    [Header("Zoom")]
    [SerializeField]
    private float zoomValue = 0.5f;
    [SerializeField]
    private float zoomSpeed = 0.01f;
    /// <summary>
    /// Serialized, but both heights are overwritten from BasicScenerySetting once the scenery
    /// service is ready.
    /// </summary>
    [SerializeField]
    private float maxSceneryHeight;
    [SerializeField]
    private float minSceneryHeight;
    /// <summary>
    /// Never assigned, so it stays 0 and the zoom range is 0..1.
    /// </summary>
    private float minZoom;
    private float maxZoom = 1f;

    /// <summary>
    /// Gates zoom until the height range is known.
    /// </summary>
    private bool sceneryServiceReady;

    [Header("Camera")]
    public float cameraSpeed = 0.25f;

    /// <summary>
    /// Initialized with an empty delegate, so invoking it needs no null check.
    /// </summary>
    public event System.Action CameraToDefault = delegate { };

    /// <summary>
    /// Captured when loading completes. The camera-to-default input moves the camera back here.
    /// </summary>
    public Vector3 defaultCameraPosition;

    private bool itemPanelOpen;

    /// <summary>
    /// Write-only. Setting it refreshes button interactability but leaves the input maps unchanged
    /// until SetInputMaps runs.
    /// </summary>
    public bool ItemPanelOpen
    {
        set
        {
            itemPanelOpen = value;
            CheckButtonInteraction();
        }
    }

    private ITrainingManagerEditorGlobalService _tmGlobalService;
    private ISceneryService _sceneryService;
    private ITrainingManagerEditorSceneService _tmSceneService;
    private TrainingManagerEditorCameraService _tmCameraService;
    private Camera2DModeSignal _camera2DModeSignal;
    private Camera3DModeSignal _camera3DModeSignal;
    private CameraOrthoModeSignal _cameraOrthoModeSignal;
    private CameraSliderZoom _cameraSliderZoom;
    private CameraEnableMovement _cameraEnableMovement;
    private TMRuntimeDialog _tmRuntimeDialog;
    private IInputService _inputService;
    private IOrchestrator _orchestrator;
    private ILocalizationService _localization;

    [Inject]
    private IInputMapService _inputMapService;

    [Inject]
    private AddItemController _addItemController;

    private List<GameObject> buildings = new List<GameObject>();
    private List<GameObject> vegetation = new List<GameObject>();

    private IConfiguration _configuration;

    public MojoRuntimeController RuntimeController => _tmRuntimeController;

    public MojoUserVehicleController UserVehicleController => _tmUserVehicleController;

    public float ZoomValue
    {
        get => zoomValue;
        set => zoomValue = value;
    }
    
    [Inject] 
    private TrainingManagerEditorFreeRouteManager _tmFreeRouteManager;
    
    /// <summary>
    /// The `as` cast leaves _tmCameraService null if the injected camera service is another
    /// implementation. The canvas stays hidden until the orchestrator reports load complete.
    /// </summary>
    [Inject]
    public void Construct(
        ITrainingManagerEditorGlobalService globalService, 
        IAWSCameraService cameraService, 
        ITrainingManagerEditorSceneService tmSceneService, 
        Camera2DModeSignal camera2DModeSignal,
        Camera3DModeSignal camera3DModeSignal,
        CameraOrthoModeSignal cameraOrthoModeSignal,
        CameraSliderZoom cameraSliderZoom,
        TMRuntimeDialog tmRuntimeDialog,
        IInputService inputService,
        ISceneryService sceneryService,
        IOrchestrator orchestrator,
        ILocalizationService localization,
        IConfiguration configuration)
    {
        _tmGlobalService = globalService;
        _tmCameraService = cameraService as TrainingManagerEditorCameraService;
        _camera2DModeSignal = camera2DModeSignal;
        _camera3DModeSignal = camera3DModeSignal;
        _cameraOrthoModeSignal = cameraOrthoModeSignal;
        _cameraSliderZoom = cameraSliderZoom;
        _tmRuntimeDialog = tmRuntimeDialog;
        _inputService = inputService;
        _sceneryService = sceneryService;
        _orchestrator = orchestrator;
        _tmSceneService = tmSceneService;
        _localization = localization;
        _configuration = configuration;
        
        canvas.SetActive(false);
        
        _orchestrator.OnLoadComplete += HandleOnOrchestatorLoadComplete;
        _sceneryService.OnServiceReady += HandleOnSceneryServiceReady;
    }

    /// <summary>
    /// Runs once, because it unsubscribes itself after copying the configured height range.
    /// </summary>
    private void HandleOnSceneryServiceReady(IService service)
    {
        var scenarioSettings = _configuration.GetSetting<BasicScenerySetting>();

        maxSceneryHeight = scenarioSettings.Height.max;
        minSceneryHeight = scenarioSettings.Height.min;

        sceneryServiceReady = true;
        
        _sceneryService.OnServiceReady -= HandleOnSceneryServiceReady;
    }

    /// <summary>
    /// Zoom is applied here only if the scenery handler already ran; otherwise no initial zoom is
    /// fired and zoom waits for scroll input in Update. The handler also unsubscribes itself, so
    /// the object scan and the default camera capture happen once.
    /// </summary>
    private void HandleOnOrchestatorLoadComplete()
    {
        FindBuildings();
        FindVegetation();

        if (sceneryServiceReady)
        {
            UpdateZoom(zoomValue);
        }

        defaultCameraPosition = _tmCameraService.MainCamera.position;
        
        canvas.SetActive(true);
        
        _orchestrator.OnLoadComplete -= HandleOnOrchestatorLoadComplete;
    }

    /// <summary>
    /// FindObjectsOfType without arguments returns only active objects, so objects inactive at load
    /// time are never toggled later. The list is replaced, not refilled.
    /// </summary>
    private void FindBuildings()
    {
        buildings.Clear();
        buildings = FindObjectsOfType<GameObject>()
            .Where(go => go.layer == LayerMask.NameToLayer("G_BuildingHigh") || go.layer == LayerMask.NameToLayer("G_BuildingSmall")).ToList();
    }
    private void FindVegetation()
    {
        vegetation.Clear();
        vegetation = FindObjectsOfType<GameObject>()
            .Where(go => go.layer == LayerMask.NameToLayer("G_Vegetation")).ToList();
    }

    public void Dispose()
    {
        buildings.Clear();
    }

    /// <summary>
    /// Everything is saved first and then validated, so an invalid exercise is still saved and the
    /// saved-error dialog reports why. The validation icon is updated to match the result.
    /// </summary>
    public void SaveExercise()
    {
        _tmRuntimeController.SaveScripts();
        _tmUserVehicleController.SaveScripts();
        _tmGlobalService.SaveExerciseTemplate();
        _tmFreeRouteManager.SaveFreeRouteScripts();

        var errorId = GetErrorId();
        if (errorId == 0)
        {
            _tmRuntimeDialog.ShowExerciseSavedOk();
            validationButtonImage.sprite = validationCheckedSprite;
        }
        else
        {
            var errorMsg = GetErrorString(errorId);
            _tmRuntimeDialog.ShowExerciseSavedError(errorMsg);
            validationButtonImage.sprite = validationSprite;
        }
    }
    
    /// <summary>
    /// Same check as SaveExercise, without saving.
    /// </summary>
    public void ValidateExercise()
    {
        var errorId = GetErrorId();

        if (errorId == 0)
        {
            _tmRuntimeDialog.ShowValidationOkMessage();
            validationButtonImage.sprite = validationCheckedSprite;
        }
        else
        {
            var errorMsg = GetErrorString(errorId);
            _tmRuntimeDialog.ShowValidationErrorMessage(errorMsg);
            validationButtonImage.sprite = validationSprite;
        }
    }
    
    /// <summary>
    /// 0 means valid. The script-code check runs only when the global service reports no error, so
    /// its error wins.
    /// </summary>
    private int GetErrorId()
    {
        var errorId = _tmGlobalService.ValidateExercise();
        if (errorId == 0)
        {
            errorId = CheckGlobalScripts();
        }

        return errorId;
    }

    /// <summary>
    /// The runtime controller is checked first, so if both script sets fail the result is 17, not
    /// 18.
    /// </summary>
    private int CheckGlobalScripts()
    {
        if (!_tmRuntimeController.IsScriptsCodeOk())
        {
            return 17;
        }

        if (!_tmUserVehicleController.IsScriptsCodeOk())
        {
            return 18;
        }

        return 0;
    }

    /// <summary>
    /// Returns an empty string for 0. Ids 19, 20, 21 and 23 (offsets 4, 5, 6 and 8 from 15) also
    /// get the first offending item appended. For example, 20 gives the localized message, a space,
    /// then FirstWrongItem(20). Ids 17 and 18 get only the message.
    /// </summary>
    public string GetErrorString(int errorId)
    {
        string errorMsg = string.Empty;

        if (errorId != 0)
        {
            errorMsg = _localization.Get(ErrorTemplates.GetErrorMessage(errorId));
            if (errorId - 15 == 4 || errorId - 15 == 5 || errorId - 15 == 6 || errorId - 15 == 8)
                errorMsg += " " + _tmGlobalService.FirstWrongItem(errorId);
        }

        return errorMsg;
    }

    /// <summary>
    /// Confirming quits the application. Cancelling only hides the dialog, because ShowDialog
    /// already closes the dialog before either callback.
    /// </summary>
    public void ShowClosePopup()
    {
        var title = _localization.Get("hud_not_available_title");
        var subtitle = _localization.Get("locution_1587");

        _tmRuntimeDialog.ShowDialog(title, subtitle, "", Close, _tmRuntimeDialog.Close);
    }
    
    /// <summary>
    /// Application.Quit has no effect when running inside the Unity editor.
    /// </summary>
    public void Close()
    {
        Application.Quit();
    }

    /// <summary>
    /// The mode switch and signal come first. Then the input maps are re-evaluated against the open
    /// panels.
    /// </summary>
    public void Use2DCamera()
    {
        _tmCameraService.ChangeCameraMode(TmCameraModes.Mode2D);
        _camera2DModeSignal.Fire();
        SetInputMaps();
    }

    public void Use3DCamera()
    {
        _tmCameraService.ChangeCameraMode(TmCameraModes.Mode3D);
        _camera3DModeSignal.Fire();
        SetInputMaps();
    }
    
    /// <summary>
    /// Each object's active state is flipped on its own, so objects that were already hidden at
    /// scan time become visible. The icon becomes the on sprite from any sprite other than the on
    /// sprite.
    /// </summary>
    public void ToggleVegetation()
    {
        _tmCameraService.ToggleVegetation();
        
        foreach (var go in vegetation)
        {
            go.SetActive(!go.activeSelf);
        }

        var sprite = vegetationLayerIcon.sprite == vegetationOnSprite ? vegetationOffSprite : vegetationOnSprite;
        vegetationLayerIcon.sprite = sprite;
    }

    /// <summary>
    /// Unlike vegetation, this touches only the scanned objects, not the camera service.
    /// </summary>
    public void ToggleBuildings()
    {
        foreach (var go in buildings)
        {
            go.SetActive(!go.activeSelf);
        }

        var sprite = buildingsLayerIcon.sprite == buildingsOnSprite ? buildingsOffSprite : buildingsOnSprite;
        buildingsLayerIcon.sprite = sprite;
    }

    public void RestoreGlobalScripts()
    {
        _tmRuntimeController.Restore();
        _tmUserVehicleController.Restore();
    }

    public void Undo()
    {
        _tmSceneService.Undo();
    }

    public void Redo()
    {
        _tmSceneService.Redo();
    }

    /// <summary>
    /// Input is enabled only when the program panel, the locutions panel and the item panel are all
    /// closed.
    /// </summary>
    public void SetInputMaps()
    {
        SetInputMapsEnabled(!programPanel.activeSelf && !locutionsPanel.activeSelf && !itemPanelOpen);
    }

    /// <summary>
    /// Unlike ToggleBlockingPanel, this leaves buttons and input maps as they are.
    /// </summary>
    public void ToggleActive(GameObject panel)
    {
        panel.SetActive(!panel.activeSelf);
    }
    public void SetInputMapsEnabled(bool enable)
    {
        _inputMapService.SetKeyboardMapEnabled(enable);
        _inputMapService.SetMouseMapEnabled(enable);
    }

    public bool IsAnyDevelopPanelOpen()
    {
        return itemPanelOpen || locutionsPanel.activeSelf || programPanel.activeSelf;
    }
    
    /// <summary>
    /// Scroll on axis 0 changes zoom by zoomSpeed per unit, or ten times that while button 9 is
    /// held. With zoomSpeed 0.01 and axis 1, zoom moves by 0.01, or 0.1 with the button. The result
    /// is clamped to 0..1 before firing.
    /// </summary>
    void Update()
    {
        if(sceneryServiceReady)
        {
            if (_inputService.GetAxis(0) != 0)
            {
                var speedMultiplier = _inputService.GetButton(9) ? zoomSpeed * 10 : zoomSpeed;
                zoomValue += _inputService.GetAxis(0) * speedMultiplier;
                if (zoomValue > maxZoom)
                {
                    zoomValue = maxZoom;
                } 
                else if (zoomValue < minZoom)
                {
                    zoomValue = minZoom;
                }

                UpdateZoom(zoomValue);
            }
        }

        // Puts the camera back at the position captured on load, then notifies CameraToDefault
        // listeners.
        if (_inputService.GetButton(ActionsConstants.CameraToDefault))
        {
            _tmCameraService.UpdateCameraPosition(defaultCameraPosition);

            CameraToDefault();
        }
    }

    /// <summary>
    /// MathUtils.Scale receives the zoom bounds min-to-max and the height bounds max-to-min. Zoom
    /// minZoom therefore pairs with maxSceneryHeight, and maxZoom with minSceneryHeight.
    /// </summary>
    public void UpdateZoom(float value)
    {
        _cameraSliderZoom.Fire(MathUtils.Scale(value, minZoom, maxZoom, maxSceneryHeight, minSceneryHeight));
    }
    
    /// <summary>
    /// A click on this object closes the add-item panel if it is open and always hides the item
    /// options panel.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (_addItemController.PanelEnabled())
        {
            _addItemController.EnablePanelRecursively(false);
        }
        
        _tmSceneService.HideItemOptionsPanel();
    }

    public void ToggleBlockingPanel(GameObject panel)
    {
        panel.SetActive(!panel.activeSelf);
        CheckButtonInteraction();
        SetInputMaps();
    }

    /// <summary>
    /// Camera and undo/redo buttons are disabled while any develop panel is open or a gizmo is
    /// showing. The develop and locutions buttons depend only on the gizmo, so open panels can
    /// still be closed.
    /// </summary>
    public void CheckButtonInteraction()
    {
        List<Button> buttons = new List<Button>();
        buttons.Add(button2DView);
        buttons.Add(button3DView);
        buttons.Add(buttonUndo);
        buttons.Add(buttonRedo);

        foreach(Button b in buttons)
        {
            b.interactable = !IsAnyDevelopPanelOpen() && !_tmSceneService.GizmoShowing;
        }

        buttonDevelop.interactable = !_tmSceneService.GizmoShowing;
        buttonLocutions.interactable = !_tmSceneService.GizmoShowing;
    }
}
