/*
 * Builds the Training Manager editor's menu prefab as one root that carries an EventSystem and a
 * TMRuntimeMenu. Build first creates the controllers: config menu, dialog manager, goals, wizard
 * and exercise parameters. It then builds the editor canvas, whose buttons call those controllers
 * by method name. The add-item menu, the runtime dialog and the goals dialog follow, each on its
 * own canvas under the root. GoalsTable and GoalsDialog use the goals controller and dialog
 * manager made at the start, so these must exist first. Fields are set either directly or by name
 * through Serialize.
 */
using TellaDor.HUD.Prefabs;
using TMCommand;
using TrainingManager;
using TrainingManager.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Training Manager editor's menus: the editor menu (views, undo and redo, scripts, goals,
/// validation and saving), the add-item menu, the dialog and the goals dialog.
/// </summary>
[ResourceAsset("TrainingManager/TrainingManagerEditorMenu")]
public class TrainingManagerEditorMenuPrefab : IResourceBuilder
{
    public Object Build()
    {
        // The root carries its own EventSystem alongside the menu, for the UI input of every
        // canvas built beneath it.
        var root = new GameObject("TrainingManagerEditorMenu", typeof(UnityEngine.EventSystems.EventSystem));
        var menu = root.AddComponent<TMRuntimeMenu>();
        HudPrefabs.Child(menu, "ConfigMenu").AddComponent<TMConfigMenu>();
        var dialogManager = HudPrefabs.Child(menu, "DialogManager").AddComponent<TMDialogManager>();
        var goals = HudPrefabs.Child(menu, "Goals").AddComponent<TMGoalsComponentController>();
        // The wizard and the exercise parameters are children of the menu, but the dialog manager
        // holds their references.
        dialogManager._wizardPagesController = HudPrefabs.Child(menu, "Wizard").AddComponent<WizardPagesController>();
        dialogManager._globalExerciseParams = HudPrefabs.Child(menu, "ExerciseParams").AddComponent<GlobalExerciseParamsController>();
        // The load level slider is a child of the exercise parameters object and carries both a
        // Slider and a LoadLevelSlider.
        var loadLevel = HudPrefabs.Child(dialogManager._globalExerciseParams, "LoadLevelSlider");
        loadLevel.AddComponent<Slider>();
        loadLevel.AddComponent<LoadLevelSlider>();

        var canvas = EditorPrefabs.Canvas(menu, "EditorMenu");
        menu.canvas = canvas;
        Serialize(menu, "button2DView", EditorPrefabs.Button(canvas.transform, "View2DButton", "2D", menu, "Use2DCamera"));
        Serialize(menu, "button3DView", EditorPrefabs.Button(canvas.transform, "View3DButton", "3D", menu, "Use3DCamera"));
        Serialize(menu, "buttonUndo", EditorPrefabs.Button(canvas.transform, "UndoButton", "Undo", menu, "Undo"));
        Serialize(menu, "buttonRedo", EditorPrefabs.Button(canvas.transform, "RedoButton", "Redo", menu, "Redo"));
        // Both scripts panels start hidden. The Scripts and Locutions buttons pass the panel
        // itself as the argument to ToggleBlockingPanel.
        var programPanel = ScriptsPanel(canvas, "ProgramPanel");
        Serialize(menu, "programPanel", programPanel);
        // The runtime and user vehicle script tabs both sit inside the program panel, so they show
        // and hide with it.
        Serialize(menu, "_tmRuntimeController", ScriptsTabs<MojoRuntimeController>(programPanel, "RuntimeScripts"));
        Serialize(menu, "_tmUserVehicleController", ScriptsTabs<MojoUserVehicleController>(programPanel, "UserVehicleScripts"));
        var locutionsPanel = ScriptsPanel(canvas, "LocutionsPanel");
        Serialize(menu, "locutionsPanel", locutionsPanel);
        Serialize(menu, "buttonDevelop", EditorPrefabs.Button(canvas.transform, "DevelopButton", "Scripts", menu, "ToggleBlockingPanel", programPanel));
        Serialize(menu, "buttonLocutions", EditorPrefabs.Button(canvas.transform, "LocutionsButton", "Locutions", menu, "ToggleBlockingPanel", locutionsPanel));
        // The Goals button calls the goals controller, not the menu, and its button is not stored.
        EditorPrefabs.Button(canvas.transform, "GoalsButton", "Goals", goals, "ShowGoalsPopup");
        var validate = EditorPrefabs.Button(canvas.transform, "ValidateButton", "Validate", menu, "ValidateExercise");
        // Only the Validate button's Image is kept on the menu, not the button itself.
        Serialize(menu, "validationButtonImage", validate.GetComponent<Image>());
        EditorPrefabs.Button(canvas.transform, "SaveButton", "Save", menu, "SaveExercise");
        // The Open button passes MediaType.Exercise, cast to int, as the argument to OpenFileList.
        EditorPrefabs.Button(canvas.transform, "OpenButton", "Open", dialogManager, "OpenFileList", (int)MediaType.Exercise);
        // Only these buttons' Image components are stored, as the vegetation and buildings layer
        // icons.
        Serialize(menu, "vegetationLayerIcon", EditorPrefabs.Button(canvas.transform, "VegetationButton", "Vegetation", menu, "ToggleVegetation").GetComponent<Image>());
        Serialize(menu, "buildingsLayerIcon", EditorPrefabs.Button(canvas.transform, "BuildingsButton", "Buildings", menu, "ToggleBuildings").GetComponent<Image>());
        EditorPrefabs.Button(canvas.transform, "CloseButton", "Close", menu, "ShowClosePopup");
        GoalsTable(canvas, goals);
        HudPrefabs.Child(canvas.transform, "Cursor").AddComponent<CursorController>();

        AddItemMenu(root);
        Dialog(root);
        GoalsDialog(root, dialogManager, goals);
        return root;
    }

    /// <summary>
    /// Passes straight to HudPrefabs.Serialized, like the Set helper of the route canvases.
    /// </summary>
    private static void Serialize(Object target, string field, object value)
    {
        HudPrefabs.Serialized(target, field, value);
    }

    private static GameObject ScriptsPanel(GameObject canvas, string name)
    {
        var panel = HudPrefabs.Child(canvas.transform, name);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// Being generic, one helper serves both tab kinds. Each kind gets its own tab prefab: a bare
    /// GameObject with an input field.
    /// </summary>
    private static T ScriptsTabs<T>(GameObject panel, string name) where T : TrainingManager.Scripting.MojoPanelController
    {
        var tabs = HudPrefabs.Child(panel.transform, name).AddComponent<T>();
        tabs.tabPrefab = new GameObject("ScriptTab").AddComponent<TMPro.TMP_InputField>();
        return tabs;
    }

    /// <summary>
    /// The exercise's goals table and the configuration row of the goal selected in it.
    /// </summary>
    private static void GoalsTable(GameObject canvas, TMGoalsComponentController goals)
    {
        var table = HudPrefabs.Child(canvas.transform, "GoalsTable").AddComponent<TableExerciseGoals>();
        goals.TableTmExerciseGoals = table;
        // The table's select, deselect and repetition events all go to the goals controller.
        table.OnSelect.AddPersistentListener(goals, "HandleOnSelectGoal");
        table.OnDeselect.AddPersistentListener(goals, "HandleOnDeSelectGoal");
        table.OnRepetitionsChanged.AddPersistentListener(goals, "SetRepetitions");
        var conf = HudPrefabs.Child(canvas.transform, "GoalConf").AddComponent<GoalConfController>();
        // The config row starts hidden, and the table keeps a reference to it in GoalConf.
        conf.gameObject.SetActive(false);
        table.GoalConf = conf;
        conf.Title = EditorPrefabs.Field(conf, "GoalConfTitle");
        conf.InternVariable = EditorPrefabs.Label(conf, "GoalConfAlias");
        conf.Repetitions = EditorPrefabs.Label(conf, "GoalConfRepetitions");
        conf.IncreaseButton = EditorPrefabs.Button(conf, "IncreaseGoalButton", "+", conf, "IncreaseRepetitions");
        conf.DecreaseButton = EditorPrefabs.Button(conf, "DecreaseGoalButton", "-", conf, "DecreaseRepetitions");
        // The Delete button is stored on the config row but calls the goals controller.
        conf.DeleteButton = EditorPrefabs.Button(conf, "DeleteGoalButton", "Delete", goals, "HandleDeleteGoal");
        // On Delete, HandleDeleteGoal runs first and then the config row hides itself, since the
        // goal it showed is gone.
        conf.DeleteButton.onClick.AddPersistentListener(conf.gameObject, "SetActive", false);
    }

    private static void AddItemMenu(GameObject root)
    {
        var canvas = EditorPrefabs.Canvas(root.transform, "AddItemMenu");
        var addItem = canvas.AddComponent<AddItemController>();
        addItem.panel = HudPrefabs.Child(canvas.transform, "AddItemPanel");
        // The panel starts hidden, and its item buttons are built inside it.
        addItem.panel.SetActive(false);
        // Every item button calls the one AddItem method with its TMItemType cast to int; Trigger,
        // for example, passes (int)TMItemType.Trigger.
        EditorPrefabs.Button(addItem.panel.transform, "SpawnPointButton", "Spawn point", addItem, "AddItem", (int)TMItemType.SpawnPoint);
        EditorPrefabs.Button(addItem.panel.transform, "TriggerButton", "Trigger", addItem, "AddItem", (int)TMItemType.Trigger);
        addItem.PalletButton = EditorPrefabs.Button(addItem.panel.transform, "PalletButton", "Pallet", addItem, "AddItem", (int)TMItemType.Pallet).gameObject;
        // The Pallet and LogSim asset buttons start hidden, and the Asset button starts shown. All
        // three GameObjects are kept on the controller.
        addItem.PalletButton.SetActive(false);
        addItem.AssetButton = EditorPrefabs.Button(addItem.panel.transform, "AssetButton", "Asset", addItem, "AddItem", (int)TMItemType.Asset).gameObject;
        addItem.LogSimAssetButton = EditorPrefabs.Button(addItem.panel.transform, "LogSimAssetButton", "LogSim asset", addItem, "AddItem", (int)TMItemType.LogSimAsset).gameObject;
        addItem.LogSimAssetButton.SetActive(false);
        // The line and route buttons call their own methods with no item type.
        EditorPrefabs.Button(addItem.panel.transform, "CircuitLineButton", "Circuit line", addItem, "AddCircuitLine");
        EditorPrefabs.Button(addItem.panel.transform, "FreeRouteButton", "Free route", addItem, "AddFreeRoute");
        EditorPrefabs.Button(addItem.panel.transform, "UserRouteButton", "User vehicle route", addItem, "AddUserVehicleRoute");
    }

    private static void Dialog(GameObject root)
    {
        var canvas = EditorPrefabs.Canvas(root.transform, "TMRuntimeDialog");
        var dialog = canvas.AddComponent<TMRuntimeDialog>();
        var popup = HudPrefabs.Child(canvas.transform, "Popup").AddComponent<InfoPopupController>();
        popup.title = EditorPrefabs.Label(popup, "Title");
        popup.subtitle = EditorPrefabs.Label(popup, "Subtitle");
        popup.content = EditorPrefabs.Label(popup, "Content");
        popup.icon = HudPrefabs.Child(popup, "Icon").AddComponent<Image>();
        // The copier takes the title as fromGraphic and the icon as toGraphic.
        var iconAlpha = popup.icon.gameObject.AddComponent<GraphicAlphaColorCopier>();
        Serialize(iconAlpha, "fromGraphic", popup.title);
        Serialize(iconAlpha, "toGraphic", popup.icon);
        Serialize(dialog, "infoPopupController", popup);
        // The three titles are stored as plain string keys, not as displayed text.
        Serialize(dialog, "okTitleText", "tm_validation_ok");
        Serialize(dialog, "errorTitleText", "tm_validation_error");
        Serialize(dialog, "savedTitleText", "tm_exercise_saved");
        Serialize(dialog, "okColor", Color.green);
        Serialize(dialog, "errorColor", Color.red);
        var options = HudPrefabs.Child(canvas.transform, "Options");
        Serialize(dialog, "options", options);
        // The three dialog buttons are built with no target or method and are stored on the
        // dialog.
        Serialize(dialog, "confirmButton", EditorPrefabs.Button(options.transform, "ConfirmButton", "Accept", null, null));
        Serialize(dialog, "cancelButton", EditorPrefabs.Button(options.transform, "CancelDialogButton", "Cancel", null, null));
        Serialize(dialog, "closeButton", EditorPrefabs.Button(canvas.transform, "CloseDialogButton", "Close", null, null));
    }

    private static void GoalsDialog(GameObject root, TMDialogManager dialogManager, TMGoalsComponentController goals)
    {
        var canvas = EditorPrefabs.Canvas(root.transform, "GoalsDialog", false);
        // The same canvas is the dialog manager's GoalsDialogInstance and also holds the
        // GoalsDialog component that the goals controller references.
        dialogManager.GoalsDialogInstance = canvas;
        goals.GoalsDialog = canvas.AddComponent<GoalsDialog>();
        goals.GoalsDialog.Goals = HudPrefabs.Child(canvas.transform, "GoalsList").AddComponent<ListViewGoals>();
        // Selections in the dialog's goal list go to separate handlers from those of the editor's
        // goals table.
        goals.GoalsDialog.Goals.OnSelect.AddPersistentListener(goals, "HandleOnSelectGoalFromDialog");
        goals.GoalsDialog.Goals.OnDeselect.AddPersistentListener(goals, "HandleOnDeSelectGoalFromDialog");
        EditorPrefabs.Button(canvas.transform, "ChooseGoalButton", "Choose", goals, "AcceptGoal");
        dialogManager.GoalAlias = EditorPrefabs.Field(canvas.transform, "GoalAliasField");
        dialogManager.GoalText = EditorPrefabs.Field(canvas.transform, "GoalTextField");
        dialogManager.GoalCount = EditorPrefabs.Field(canvas.transform, "GoalCountField");
        var store = EditorPrefabs.Button(canvas.transform, "StoreGoalButton", "Accept", dialogManager, "StoreGoal");
        // Accept runs StoreGoal first and then CloseGoalsDialog, in the order added.
        store.onClick.AddPersistentListener(dialogManager, "CloseGoalsDialog");
        EditorPrefabs.Button(canvas.transform, "CancelGoalButton", "Cancel", goals, "CancelGoal");
    }
}
