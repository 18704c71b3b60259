/*
 * HudPrefabs assembles UI hierarchies in code, and each IResourceBuilder marked with ResourceAsset
 * uses it to build one named resource: the GUI root, the login screens, the teaching plan and free
 * practice menus, a parameter button, the fork mini camera dashboard and panel, the loading screen
 * and the default popup. Every builder returns the root GameObject it made, with the screen
 * component's fields already pointing at the children. Labels get a locution key as their text
 * plus an HLocalizableLabel.
 */
using System.Reflection;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TellaDor.HUD.Prefabs
{
    /// <summary>
    /// Builds the pieces the HUD prefabs are made of: screens and popups on their own canvas,
    /// localized labels, and the buttons the screens use.
    /// </summary>
    public static class HudPrefabs
    {
        /// <summary>
        /// The root holds a RectTransform, its own Canvas and a CanvasGroup; T is added after them.
        /// </summary>
        public static T Screen<T>(string name) where T : Component
        {
            GameObject root = new GameObject(name, typeof(RectTransform), typeof(Canvas), typeof(CanvasGroup));
            return root.AddComponent<T>();
        }

        public static GameObject Child(Component parent, string name)
        {
            GameObject child = new GameObject(name, typeof(RectTransform));
            // worldPositionStays is false, so the child keeps its local layout instead of
            // compensating for the parent's transform.
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        public static Text Label(Component parent, string name, string locution)
        {
            Text text = Child(parent, name).AddComponent<Text>();
            // The text starts as the locution key itself.
            text.text = locution;
            text.gameObject.AddComponent<HLocalizableLabel>();
            return text;
        }

        public static T Button<T>(Component parent, string name, string locution) where T : HButton
        {
            GameObject button = Child(parent, name);
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            T hButton = button.AddComponent<T>();
            // Every HButton gets a child named Title holding a localized label.
            hButton.ButtonTitle = Label(button.transform, "Title", locution);
            return hButton;
        }

        /// <summary>
        /// Sets a private serialized field, as the prefab's saved data does.
        /// </summary>
        public static void Serialized(Object target, string field, object value)
        {
            // Throws a NullReferenceException when no non-public instance field of that name is
            // found on the runtime type; private fields declared on a base class are not found.
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        public static HFsmEventButton FsmButton(Component parent, string name, string locution, string fsmEvent)
        {
            // Same image, Button and Title children as any Button<T>, plus the event name the
            // button stores.
            HFsmEventButton button = Button<HFsmEventButton>(parent, name, locution);
            button.fsmEvent = fsmEvent;
            return button;
        }
    }

    [ResourceAsset("GUI")]
    public class GUIRootPrefab : IResourceBuilder
    {
        public Object Build()
        {
            // The EventSystem is on the root itself; the MonitorBackground canvas starts inactive.
            GameObject root = new GameObject("GUI", typeof(EventSystem));
            GameObject background = HudPrefabs.Child(root.transform, "MonitorBackground");
            background.AddComponent<Canvas>();
            background.AddComponent<Image>();
            background.SetActive(false);
            return root;
        }
    }

    [ResourceAsset("ChooseLoginOrDemoScreen")]
    public class ChooseLoginOrDemoScreenPrefab : IResourceBuilder
    {
        public Object Build()
        {
            HSCR_ChooseLoginOrDemo screen = HudPrefabs.Screen<HSCR_ChooseLoginOrDemo>("ChooseLoginOrDemoScreen");
            // The logo sits on its own ProductLogo child.
            HudPrefabs.Child(screen, "ProductLogo").AddComponent<HProductLogo>();
            HudPrefabs.Label(screen, "Title", "Locution_Welcome");
            // The login button is stored as the default selection, while the demo button is not
            // stored anywhere.
            screen.defaultSelectedObjectInScreen = HudPrefabs.FsmButton(screen, "LoginButton", "Locution_Login", "Login").gameObject;
            HudPrefabs.FsmButton(screen, "DemoButton", "Locution_Demo", "Demo");
            return screen.gameObject;
        }
    }

    [ResourceAsset("LoginScreen")]
    public class LoginScreenPrefab : IResourceBuilder
    {
        public Object Build()
        {
            HSCR_LoginScreen screen = HudPrefabs.Screen<HSCR_LoginScreen>("LoginScreen");
            HudPrefabs.Label(screen, "Title", "Locution_Login");
            GameObject user = HudPrefabs.Child(screen, "UserField");
            user.AddComponent<InputField>();
            // Here the user field, not a button, is the default selection.
            screen.defaultSelectedObjectInScreen = user;
            HudPrefabs.FsmButton(screen, "AcceptButton", "Locution_Accept", "Accept");
            HudPrefabs.FsmButton(screen, "FingerprintButton", "Locution_Fingerprint", "Fingerprint");
            HudPrefabs.FsmButton(screen, "BackButton", "Locution_Back", "Back");
            return screen.gameObject;
        }
    }

    /// <summary>
    /// The teaching plan: its exercises' list with the exercise parameter summary, a row for each
    /// parameter, and the accept and back buttons.
    /// </summary>
    [ResourceAsset("ExercisesTeachingPlanScreen")]
    public class ExercisesTeachingPlanScreenPrefab : IResourceBuilder
    {
        public Object Build()
        {
            HSCR_ConfigurationScreen screen = HudPrefabs.Screen<HSCR_ConfigurationScreen>("ExercisesTeachingPlanScreen");
            HudPrefabs.Label(screen, "Title", "Locution_TeachingPlan");
            HDES_ExercisesTeachingPlan plan = HudPrefabs.Child(screen, "TeachingPlan").AddComponent<HDES_ExercisesTeachingPlan>();
            plan.GridGameObject = HudPrefabs.Child(plan, "Grid").AddComponent<VerticalLayoutGroup>();
            // Built as the first child of the grid.
            HDES_ExerciseParameters summary = HudPrefabs.Child(plan.GridGameObject, "ExerciseParameters").AddComponent<HDES_ExerciseParameters>();
            summary.DescriptionRowHeaderLabel = HudPrefabs.Label(summary, "Header", "Locution_ExerciseParameters");
            string[] parameters = { "Locution_Scenario", "Locution_Vehicle", "Locution_SessionTime" };
            // Both arrays get one slot per parameter key, so adding a key adds a row.
            summary.DescriptionsRowLabel = new Text[parameters.Length];
            summary.DescriptionsRowText = new Text[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                HDES_InfoParam row = HudPrefabs.Child(summary, "Param" + i).AddComponent<HDES_InfoParam>();
                // The same Text serves as the row's m_Title and as the summary's label at index i.
                row.m_Title = summary.DescriptionsRowLabel[i] = HudPrefabs.Label(row, "Title", parameters[i]);
                row.m_Icon = HudPrefabs.Child(row, "Icon").AddComponent<Image>();
                summary.DescriptionsRowText[i] = HudPrefabs.Child(row, "Value").AddComponent<Text>();
                // The row's private m_value field gets the same Value text the summary keeps at
                // index i.
                HudPrefabs.Serialized(row, "m_value", summary.DescriptionsRowText[i]);
            }
            // Accept and Back are built under the plan, not the screen; Accept becomes the default
            // selection and only Back is stored on the plan.
            screen.defaultSelectedObjectInScreen = HudPrefabs.FsmButton(plan, "AcceptButton", "Locution_Accept", "Accept").gameObject;
            plan.BackButton = HudPrefabs.FsmButton(plan, "BackButton", "Locution_Back", "Back").GetComponent<Button>();
            return screen.gameObject;
        }
    }

    [ResourceAsset("FreePracticeScreen")]
    public class FreePracticeScreenPrefab : IResourceBuilder
    {
        public Object Build()
        {
            HSCR_FreePractice screen = HudPrefabs.Screen<HSCR_FreePractice>("FreePracticeScreen");
            HudPrefabs.Label(screen, "Title", "Locution_FreePractice");
            HDES_FreePracticeMenu menu = HudPrefabs.Child(screen, "Menu").AddComponent<HDES_FreePracticeMenu>();
            menu.GridGameObject = HudPrefabs.Child(menu, "Grid").AddComponent<VerticalLayoutGroup>();
            menu.AcceptButton = HudPrefabs.FsmButton(menu, "AcceptButton", "Locution_Accept", "Accept").GetComponent<Button>();
            // The back button is stored as the menu's CancelButton.
            menu.CancelButton = HudPrefabs.FsmButton(menu, "BackButton", "Locution_Back", "Back").GetComponent<Button>();
            return screen.gameObject;
        }
    }

    [ResourceAsset(HCOM_FreePracticeMenu.ParameterButtonPrefab)]
    public class ConfigurationParameterButtonPrefab : IResourceBuilder
    {
        public Object Build()
        {
            // Named with the same HCOM_FreePracticeMenu constant that registers the resource.
            GameObject root = new GameObject(HCOM_FreePracticeMenu.ParameterButtonPrefab, typeof(RectTransform), typeof(Image), typeof(Button));
            // Added to a root that already has Image and Button from the constructor.
            HWID_ConfigurationParameterHSelectionButton button = root.AddComponent<HWID_ConfigurationParameterHSelectionButton>();
            // Title and Value are plain Text, without the localization component Label adds.
            button.ButtonTitle = HudPrefabs.Child(button, "Title").AddComponent<Text>();
            button.SelectionValueLabel = HudPrefabs.Child(button, "Value").AddComponent<Text>();
            button.LeftArrowButton = HudPrefabs.Child(button, "Left").AddComponent<Button>();
            button.LeftArrowButton.onClick.AddListener(button.LeftArrowClick);
            button.RightArrowButton = HudPrefabs.Child(button, "Right").AddComponent<Button>();
            button.RightArrowButton.onClick.AddListener(button.RightArrowClick);
            return button.gameObject;
        }
    }

    [ResourceAsset("ForkMiniCameraDashboard")]
    public class ForkMiniCameraDashboardPrefab : IResourceBuilder
    {
        public Object Build()
        {
            HSCR_ForkMiniCameraDashboard screen = HudPrefabs.Screen<HSCR_ForkMiniCameraDashboard>("ForkMiniCameraDashboard");
            // Loads the resource named ForkMiniCameraPanel, the name ForkMiniCameraPanelPrefab
            // registers, into the dashboard's private _forkPanelPrefab field.
            HudPrefabs.Serialized(screen, "_forkPanelPrefab", Resources.Load<GameObject>("ForkMiniCameraPanel"));
            return screen.gameObject;
        }
    }

    [ResourceAsset("ForkMiniCameraPanel")]
    public class ForkMiniCameraPanelPrefab : IResourceBuilder
    {
        public Object Build()
        {
            GameObject panel = new GameObject("ForkMiniCameraPanel", typeof(RectTransform));
            panel.AddComponent<Image>().material = new Material { name = "mat_fork_mini_camera" };
            return panel;
        }
    }

    [ResourceAsset("LoadingSimulatorScreen")]
    public class LoadingSimulatorScreenPrefab : IResourceBuilder
    {
        public Object Build()
        {
            HSCR_LoadingSimulatorScreen screen = HudPrefabs.Screen<HSCR_LoadingSimulatorScreen>("LoadingSimulatorScreen");
            HudPrefabs.Label(screen, "Title", "Locution_LoadingSimulator");
            screen.labelInformation = HudPrefabs.Child(screen, "Information").AddComponent<Text>();
            // A Scrollbar serves as the progress bar.
            screen.progressBar = HudPrefabs.Child(screen, "ProgressBar").AddComponent<Scrollbar>();
            return screen.gameObject;
        }
    }

    [ResourceAsset(GUIService.DefaultPopupPrefab)]
    public class DefaultPopupPrefab : IResourceBuilder
    {
        public Object Build()
        {
            // Built like a screen, with its own Canvas and CanvasGroup, under the name GUIService
            // defines.
            SimplePopup popup = HudPrefabs.Screen<SimplePopup>(GUIService.DefaultPopupPrefab);
            // Title and message are plain Text, not localized labels.
            popup.titleLabel = HudPrefabs.Child(popup, "Title").AddComponent<Text>();
            popup.messageLabel = HudPrefabs.Child(popup, "Message").AddComponent<Text>();
            // Each dialog button gets its own DIALOG_SIGNAL value.
            HudPrefabs.Button<HDialogButton>(popup, "AcceptButton", "Locution_Accept").DialogSignal = DIALOG_SIGNAL.ACCEPT;
            HudPrefabs.Button<HDialogButton>(popup, "CancelButton", "Locution_Cancel").DialogSignal = DIALOG_SIGNAL.CANCEL;
            return popup.gameObject;
        }
    }
}
