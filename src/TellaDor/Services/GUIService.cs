using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using TellaDor.HUD;
using TellaDor.Services.VR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace TellaDor.Services
{
    /// <summary>
    /// Shows the program's screens, popups and messages. A screen shows on the monitor it asks
    /// for, in place of the screens shown there; popups stack over the screen shown last, and
    /// whatever is covered goes back (dimmed, no input) until it is on top again. Screens are built
    /// with the scene's container once a scene GUI has subscribed, until another scene takes the
    /// place of its own, else with the project's.
    /// </summary>
    public class GUIService : IGUIService
    {
        public const string RootPrefab = "GUI";
        public const string DefaultPopupPrefab = "DefaultPopupPrefab";
        public const string AnimationsFile = "GUIManagerConfig.json";

        [Inject]
        private DiContainer _projectContainer;

        [Inject]
        private IGlobalVRService _vrService;

        [Inject]
        private ICoroutineService _coroutineService;

        private bool _monitorsEnabled = true;

        private Dictionary<string, AnimDefinition> _animations;
        private ISceneGUIService _sceneGUI;
        private GameObject _root;
        private IHScreen _screen;
        private readonly List<IHScreen> _screens = new List<IHScreen>();
        private readonly List<KeyValuePair<ProxyPopup, POPUP_CLOSE_MODE>> _popups = new List<KeyValuePair<ProxyPopup, POPUP_CLOSE_MODE>>();

        public GUIService()
        {
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    _sceneGUI = null;
                }
            };
        }

        private DiContainer Container
        {
            get { return ObjectUtil.IsNotNull(_sceneGUI) ? _sceneGUI.Container : _projectContainer; }
        }

        private Transform Root
        {
            get
            {
                if (!_root)
                {
                    _root = _projectContainer.InstantiatePrefabResource(RootPrefab);
                    Object.DontDestroyOnLoad(_root);
                }
                return _root.transform;
            }
        }

        public bool IsVRActive
        {
            get { return _vrService.IsVR(); }
        }

        private IStackable Top
        {
            get { return _popups.Count > 0 ? _popups[_popups.Count - 1].Key : _screen as IStackable; }
        }

        public void ChangeScreen(string screenName)
        {
            ChangeScreen(screenName, null);
        }

        public void ChangeScreen(string screenName, object screenData)
        {
            CloseAllPopups();
            GameObject screenObject = CreatePrefab(screenName);
            IHScreen screen = screenObject.GetComponent<IHScreen>();
            int monitor = screen.GetMonitorIndexForThisScreen();
            HideScreens(shown => ((Component)shown).GetComponent<Canvas>().targetDisplay == monitor);
            _screen = screen;
            _screens.Add(screen);
            _screen.InitializeScreen();
            _screen.ShowScreen(screenData);
            screenObject.GetComponent<Canvas>().targetDisplay = monitor;
            ShowBackground(monitor);
            (_screen as IStackable)?.GoFront();
            Debug.Log("[GUI] " + screenName + " on monitor " + monitor);
        }

        public void ShowPopup(IPopupData data)
        {
            ShowPopup(data, DefaultPopupPrefab, null, POPUP_CLOSE_MODE.LAST);
        }

        public void ShowPopup(IPopupData data, string prefabName, POPUP_CLOSE_MODE closeMode)
        {
            ShowPopup(data, prefabName, null, closeMode);
        }

        public void ShowPopup(IPopupData data, string prefabName, Func<string, bool> callback, POPUP_CLOSE_MODE closeMode)
        {
            IScreenHasSelectableObject covered = Top as IScreenHasSelectableObject;
            if (covered != null && EventSystem.current != null)
            {
                covered.lastSelectedObject = EventSystem.current.currentSelectedGameObject;
            }
            Top?.GoBack();
            ProxyPopup popup = new ProxyPopup(this, prefabName);
            _popups.Add(new KeyValuePair<ProxyPopup, POPUP_CLOSE_MODE>(popup, closeMode));
            popup.Show(data, callback);
            Debug.Log("[GUI] popup " + prefabName + ": " + data.message);
        }

        public void CloseLastPopup()
        {
            if (_popups.Count == 0)
            {
                return;
            }
            _popups[_popups.Count - 1].Key.Close();
            _popups.RemoveAt(_popups.Count - 1);
            Top?.GoFront();
        }

        public void HideAllScreens()
        {
            CloseAllPopups();
            HideScreens(shown => true);
        }

        /// <summary>
        /// Hides and destroys the shown screens that match.
        /// </summary>
        private void HideScreens(Predicate<IHScreen> match)
        {
            _screens.RemoveAll(ObjectUtil.IsNull);
            foreach (IHScreen screen in _screens.FindAll(match))
            {
                screen.HideScreen();
                Object.Destroy(((Component)screen).gameObject);
                _screens.Remove(screen);
            }
            _screen = _screens.Contains(_screen) ? _screen : null;
        }

        public void CloseAllPopups()
        {
            while (_popups.Count > 0)
            {
                CloseLastPopup();
            }
        }

        /// <summary>
        /// A popup shown to close them all takes the popups under it away on its signal; the
        /// dialog button then closes the popup itself.
        /// </summary>
        public void EvaluatePopupSignal(string signal)
        {
            Debug.Log("[GUI] popup signal " + signal);
            if (_popups.Count > 0 && _popups[_popups.Count - 1].Value == POPUP_CLOSE_MODE.ALL)
            {
                while (_popups.Count > 1)
                {
                    _popups[0].Key.Close();
                    _popups.RemoveAt(0);
                }
            }
        }

        public void ShowMessage(IHUDMessage message)
        {
            Debug.Log("[Message] " + message.message);
            (_screen as ICanShowMessages)?.ShowMessage(message);
        }

        public void ShowMessage(string message)
        {
            ShowMessage(new IndicationMessageData(message, string.Empty));
        }

        public void HideMessage()
        {
            (_screen as ICanShowMessages)?.HideMessage();
        }

        public void SubscribeSceneGUI(ISceneGUIService sceneGUI)
        {
            _sceneGUI = sceneGUI;
        }

        /// <summary>
        /// Gives the atlas back at once and to the callback in the next frame, once the component
        /// that asks is set up, as a load that completes later does.
        /// </summary>
        public SpriteAtlas GetSpriteAtlas(string atlasName, Action<Object> onAtlasReady)
        {
            SpriteAtlas atlas = Resources.Load<SpriteAtlas>(Path.GetFileNameWithoutExtension(atlasName));
            if (onAtlasReady != null)
            {
                _coroutineService.StartCoroutine(onAtlasReady.Target, AtlasReady(atlas, onAtlasReady));
            }
            return atlas;
        }

        private static IEnumerator<float> AtlasReady(SpriteAtlas atlas, Action<Object> onAtlasReady)
        {
            yield return 0f;
            onAtlasReady(atlas);
        }

        /// <summary>
        /// Instances go under the GUI root, named as their prefab; a popup shows on the monitor of
        /// the screen it covers.
        /// </summary>
        public GameObject CreatePrefab(string prefabName)
        {
            GameObject instance = Container.InstantiatePrefabResource(prefabName, Root);
            instance.name = prefabName;
            Canvas canvas = instance.GetComponent<Canvas>();
            if (canvas != null && ObjectUtil.IsNotNull(_screen))
            {
                canvas.targetDisplay = ((Component)_screen).GetComponent<Canvas>().targetDisplay;
            }
            if (canvas != null)
            {
                canvas.enabled = _monitorsEnabled;
            }
            return instance;
        }

        public void EnableMonitors(bool enable)
        {
            _monitorsEnabled = enable;
            foreach (Canvas canvas in Root.GetComponentsInChildren<Canvas>(true))
            {
                canvas.enabled = enable;
            }
            Debug.Log("[GUI] monitors " + (enable ? "on" : "off"));
        }

        /// <summary>
        /// The icon animations of the GUI configuration file, by key; null for an unknown key.
        /// </summary>
        public IAnimDefinition GetAnimationDefinition(string animKey)
        {
            if (_animations == null)
            {
                string file = Path.Combine(Application.streamingAssetsPath, AnimationsFile);
                _animations = JObject.Parse(File.ReadAllText(file))["Animations"].ToObject<Dictionary<string, AnimDefinition>>();
            }
            AnimDefinition definition;
            return _animations.TryGetValue(animKey, out definition) ? definition : null;
        }

        private void ShowBackground(int monitor)
        {
            Transform background = Root.Find("MonitorBackground");
            background.GetComponent<Canvas>().targetDisplay = monitor;
            background.GetComponent<Image>().material = Resources.Load<Material>(_screen.GetMaterialBackgroundName());
            HUDTools.SetActive(background.gameObject, _screen.MustShowMonitorBackground());
        }
    }
}
