/*
 * Builds the two route editor canvases and the row helpers they share. Each Build creates a screen
 * and adds a panel controller, then creates the inputs through EditRouteRows or EditorPrefabs.
 * Every input's event is wired to a panel method named by string, and the input is stored in a
 * panel field named by string. EditRouteRows places every control under a label that serves as its
 * row, so callers reach a row through a control's transform.parent. Because method and field names
 * are plain strings, renaming a controller member leaves these strings behind.
 */
using System.Collections.Generic;
using RouteCreator;
using TellaDor.HUD.Prefabs;
using TMPro;
using TrainingManager;
using TrainingManager.Scripting;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The options panel of a free route's node: the route's name, entity, initial speed and loop,
/// the node's lights, reverse, speeds, brake and passive state, each set as its field's edit ends,
/// the node moved or deleted, the route played, stopped or deleted, and the route's OnHit script.
/// </summary>
[ResourceAsset("RouteCreator/EditFreeRoutesCanvas")]
public class EditFreeRoutesCanvasPrefab : IResourceBuilder
{
    public Object Build()
    {
        var canvas = HudPrefabs.Screen<EditFreeRoutesCanvas>("EditFreeRoutesCanvas");
        // The panel is both the serialized target and the listener of every row, so all edits land
        // on this one controller.
        var panel = HudPrefabs.Child(canvas, "FreeRoutePanel").AddComponent<FreeRoutePanelController>();
        Set(panel, "panelTitle", EditorPrefabs.Label(panel, "Title"));
        Set(panel, "routeNameInputField", EditRouteRows.Field(panel, "Name", "RouteNameField", panel, "SetRouteName"));
        // Options are added in the order given, so index 0 is Vehicle, 1 is Pedestrian and 2 is
        // Ball.
        var type = EditRouteRows.Dropdown(panel, "Entity type", "EntityTypeDropdown", panel, "updateEntityDropdownAccordingToSelectedType", "Vehicle", "Pedestrian", "Ball");
        Set(panel, "entitytypeDropdown", type);
        // Find looks for the "Arrow" child that EditRouteRows.Dropdown creates. If that name
        // changes there, Find returns null and this line throws.
        Set(panel, "typeDropdownArrowImage", type.transform.Find("Arrow").GetComponent<Image>());
        // No options are passed, so this dropdown starts empty.
        var entity = EditRouteRows.Dropdown(panel, "Entity", "EntityDropdown", panel, "setEntityFromDropDownSelection");
        Set(panel, "entityDropdown", entity);
        Set(panel, "dropdownArrowImage", entity.transform.Find("Arrow").GetComponent<Image>());
        Set(panel, "lightsToggle", EditRouteRows.Toggle(panel, "Lights", "LightsToggle", panel, "SetLights"));
        Set(panel, "backwardsToggle", EditRouteRows.Toggle(panel, "Reverse", "BackwardsToggle", panel, "SetBackwards"));
        Set(panel, "forceSpeedToggle", EditRouteRows.Toggle(panel, "Force speed", "ForceSpeedToggle", panel, "SetForceSpeedBool"));
        Set(panel, "forcedSpeedInputField", EditRouteRows.Field(panel, "Forced speed (km/h)", "ForcedSpeedField", panel, "SetForcedSpeed"));
        Set(panel, "initialSpeedInputField", EditRouteRows.Field(panel, "Initial speed (km/h)", "InitialSpeedField", panel, "SetInitialSpeed"));
        Set(panel, "maxSpeedInputField", EditRouteRows.Field(panel, "Maximum speed (km/h)", "MaxSpeedField", panel, "SetMaxSpeed"));
        Set(panel, "accelerationInputField", EditRouteRows.Field(panel, "Acceleration (m/s2)", "AccelerationField", panel, "SetAcceleration"));
        var brake = EditRouteRows.Field(panel, "Brake intensity", "BrakeIntensityField", panel, "SetBrakeIntensity");
        Set(panel, "brakeIntensityInputField", brake);
        // brake.transform.parent is the "Brake intensity" label row, so the + and - buttons sit
        // beside the field, each calling its own panel method.
        EditRouteRows.Button(brake.transform.parent, "BrakeUpButton", "+", panel, "addUnitToBrakeIntensity");
        EditRouteRows.Button(brake.transform.parent, "BrakeDownButton", "-", panel, "substractUnitToBrakeIntensity");
        Set(panel, "loopToggle", EditRouteRows.Toggle(panel, "Loop", "LoopToggle", panel, "SetLoop"));
        Set(panel, "passiveToggle", EditRouteRows.Toggle(panel, "Passive", "PassiveToggle", panel, "SetPassive"));
        EditorPrefabs.Button(panel, "MoveNodeButton", "Move", panel, "ShowMoveGizmo");
        EditorPrefabs.Button(panel, "DeleteNodeButton", "Delete node", panel, "deleteNode");
        EditorPrefabs.Button(panel, "PlayRouteButton", "Play", panel, "playRouteUnderEdition");
        EditorPrefabs.Button(panel, "StopRouteButton", "Stop", panel, "stopRouteUnderEdition");
        EditorPrefabs.Button(panel, "DeleteRouteButton", "Delete route", panel, "deleteRoute");
        // The route's script tabs offer a single method, OnHit. The tab prefab is a bare
        // GameObject with an input field, created at build time.
        var scripts = HudPrefabs.Child(panel, "Scripts").AddComponent<MojoPanelController>();
        scripts.tabPrefab = new GameObject("ScriptTab").AddComponent<TMP_InputField>();
        scripts.methods = new[] { "OnHit" };
        Set(panel, "mojoPanelController", scripts);
        return canvas.gameObject;
    }

    /// <summary>
    /// Passes straight to HudPrefabs.Serialized, so each line of Build reads as a target, a field
    /// name and a value.
    /// </summary>
    private static void Set(Object target, string field, object value)
    {
        HudPrefabs.Serialized(target, field, value);
    }
}

/// <summary>
/// The options panel of a circuit line's node: the line's width and alpha, set as their field's
/// edit ends, its colour picked, the node moved or deleted and the line deleted.
/// </summary>
[ResourceAsset("RouteCreator/EditCircuitLinesCanvas")]
public class EditCircuitLinesCanvasPrefab : IResourceBuilder
{
    public Object Build()
    {
        var canvas = HudPrefabs.Screen<EditCircuitLinesCanvas>("EditCircuitLinesCanvas");
        var panel = HudPrefabs.Child(canvas, "CircuitLinePanel").AddComponent<CircuitLinePanelController>();
        var layout = HudPrefabs.Child(panel, "Options");
        HudPrefabs.Serialized(panel, "_verticalLayoutRectTransf", layout.transform);
        // Gives _dynamicButtons an empty list from the start rather than leaving it unset.
        HudPrefabs.Serialized(panel, "_dynamicButtons", new List<GameObject>());
        HudPrefabs.Serialized(panel, "lineWidthInputField", EditRouteRows.Field(layout.transform, "Width (m)", "LineWidthField", panel, "SetLineWidth"));
        // The alpha field gets two end-edit listeners: this one for the slider, and SetLineAlpha
        // added next. Both run when an edit ends, in the order added.
        var alpha = EditRouteRows.Field(layout.transform, "Alpha", "AlphaField", panel, "UpdateSliderOnInputFieldUpdate");
        alpha.onEndEdit.AddPersistentListener(panel, "SetLineAlpha");
        HudPrefabs.Serialized(panel, "alphaInputField", alpha);
        // The slider is made a child of the alpha row, so it sits beside the field.
        HudPrefabs.Serialized(panel, "slider", HudPrefabs.Child(alpha.transform.parent, "AlphaSlider").AddComponent<Slider>());

        // The preview draws with an Image on its own object. The picker beside it holds one button
        // per colour.
        var preview = HudPrefabs.Child(layout.transform, "ColorPreview").AddComponent<ColorPreview>();
        preview.previewGraphic = preview.gameObject.AddComponent<Image>();
        preview.colorPicker = HudPrefabs.Child(layout.transform, "ColorPicker").AddComponent<ColorPickerTM>();
        var colors = new Dictionary<string, Color> { { "White", Color.white }, { "Yellow", Color.yellow }, { "Red", Color.red }, { "Green", Color.green }, { "Blue", Color.blue } };
        foreach (var color in colors)
        {
            // Each button calls the picker's PickColor with its own colour; for example,
            // YellowColorButton passes Color.yellow, which is (1, 0.92, 0.016, 1).
            EditorPrefabs.Button(preview.colorPicker, color.Key + "ColorButton", color.Key, preview.colorPicker, "PickColor", color.Value);
        }

        EditorPrefabs.Button(layout.transform, "MoveNodeButton", "Move", panel, "ShowMoveGizmo");
        EditorPrefabs.Button(layout.transform, "DeleteNodeButton", "Delete node", panel, "deleteNode");
        EditorPrefabs.Button(layout.transform, "DeleteLineButton", "Delete line", panel, "deleteLine");
        return canvas.gameObject;
    }
}

/// <summary>
/// The rows of the route panels: a label holding a field, toggle or dropdown, whose change calls a
/// method of the panel.
/// </summary>
public static class EditRouteRows
{
    /// <summary>
    /// The row is a label named name + "Label" showing the given text; "RouteNameField" gives a row
    /// named RouteNameFieldLabel. Every control is parented to this label.
    /// </summary>
    private static GameObject Row(Component parent, string label, string name)
    {
        var row = EditorPrefabs.Label(parent, name + "Label");
        row.text = label;
        return row.gameObject;
    }

    public static TMP_InputField Field(Component parent, string label, string name, Object target, string method)
    {
        // The field becomes a child of the row's label. Its placeholder is a further label nested
        // inside the field.
        var field = EditorPrefabs.Field(Row(parent, label, name).transform, name);
        field.placeholder = EditorPrefabs.Label(field, "Placeholder");
        // Hooked to onEndEdit, so the method runs once when editing ends, not on every keystroke.
        field.onEndEdit.AddPersistentListener(target, method);
        return field;
    }

    public static Toggle Toggle(Component parent, string label, string name, Object target, string method)
    {
        var toggle = HudPrefabs.Child(Row(parent, label, name).transform, name).AddComponent<Toggle>();
        // The checkmark image is the toggle's graphic, shown or hidden as the toggle's value
        // changes.
        toggle.graphic = HudPrefabs.Child(toggle, "Checkmark").AddComponent<Image>();
        toggle.onValueChanged.AddPersistentListener(target, method);
        return toggle;
    }

    public static TMP_Dropdown Dropdown(Component parent, string label, string name, Object target, string method, params string[] options)
    {
        var dropdown = HudPrefabs.Child(Row(parent, label, name).transform, name).AddComponent<TMP_Dropdown>();
        // This image is the "Arrow" child that the free route panel looks up by name.
        HudPrefabs.Child(dropdown, "Arrow").AddComponent<Image>();
        foreach (var option in options)
        {
            dropdown.options.Add(new TMP_Dropdown.OptionData(option));
        }
        dropdown.onValueChanged.AddPersistentListener(target, method);
        return dropdown;
    }

    public static void Button(Transform parent, string name, string label, Object target, string method)
    {
        var button = EditorPrefabs.Button(parent, name, label, target, method);
        // The button's own Image becomes its target graphic; if the object has no Image,
        // GetComponent leaves this null.
        button.targetGraphic = button.GetComponent<Image>();
    }
}
