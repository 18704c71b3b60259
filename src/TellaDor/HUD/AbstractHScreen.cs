/*
 * Base MonoBehaviour for HUD screens. InitializeScreen collects the active
 * AbstractHComponentDescriptor children. For VR screens with a camera service, it also binds the
 * child Canvas to the VR HUD camera. ShowScreen looks up each descriptor's type name in the
 * injected descriptorsToComponents dictionary to get one or more handler types, adds them to the
 * descriptor's object through the Zenject container, initializes them with this screen and shows
 * them with the screen data. InitializeScreen has to run before ShowScreen, which walks the array
 * it fills. Components passed to RegisterComponent are kept by object name, and that registry
 * drives HideScreen and the id-based ShowComponent and HideComponent.
 */
namespace TellaDor.HUD {

    using System.Collections.Generic;
    using VehicleDynamics;
    using TellaDor.Services;
    using TellaDor.Configuration;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using Zenject;
    using System;
    using System.Linq;

    public abstract class AbstractHScreen : MonoBehaviour, IHScreen, IScreenHasSelectableObject, IStackable {

        #region Zenject dependencies

        [Inject] protected IGUIService _GUIService;
        [Inject] protected DiContainer container; /// <summary> Zenject Container </summary>
        [Inject] protected IConfiguration _configuration;                       /// <summary> Zenject Configuration </summary>
        /// <summary>
        /// Optional, so it can be null; InitializeScreen then skips the VR canvas binding entirely.
        /// </summary>
        [InjectOptional] private IAWSCameraService cameraService;                   /// <summary> Services to control the Camera </summary>
        /// <summary>
        /// Keys are full descriptor type names as returned by GetType().ToString(); values are
        /// comma-separated handler type names, each trimmed and resolved with Type.GetType.
        /// </summary>
        [Inject(Id="descriptorsToComponents")] protected Dictionary<string, string> DescriptorToComponent; /// <summary> Injection of "descriptorsToComponents" in Zenject  </summary>
        #endregion

        #region Defines
        /// <summary>
        /// Null until the first RegisterComponent call; HideScreen and the components property
        /// treat that null as "nothing registered".
        /// </summary>
        protected Dictionary<string, IHComponent> _ComponentsRegistry;
        /// <summary>
        /// Only active descendants are included, since GetComponentsInChildren is called without
        /// includeInactive.
        /// </summary>
        protected AbstractHComponentDescriptor[] _ComponentsDescriptors; /// <summary> Arrray with all the Component Descriptors created for this interface </summary>
        #endregion

        #region Serializable fields

        /// <summary>
        /// Enables debug mode
        /// </summary>
        [SerializeField] protected bool _DebugMode;
        /// <summary>
        /// Enables static screen (created when scene load)
        /// </summary>
        [SerializeField] protected bool _StaticScreen;
        #endregion

        #region First and Last selected object

        private GameObject m_lastSelectedObject;
        /// <summary>
        /// Selected by GoFront only when lastSelectedObject resolves to null.
        /// </summary>
        [SerializeField] protected GameObject m_defaultSelectedObjectInScreen;
        #endregion


        /// <summary>
        /// Kept so that ShowScreenChildInstance can show later-spawned components with the same
        /// data.
        /// </summary>
        protected object screenData; /// <summary> Data for the screen </summary>

        protected void Awake()
        {
        }

		#region Screen Properties
		/// <summary>
		/// Returns if the DebugMode is active for this Screen.
		/// </summary>
		public bool DebugMode
		{
			get { return _DebugMode; }
			set { _DebugMode = value; }
		}

        /// <summary>
        /// Base screens are never VR; subclasses override it so that InitializeScreen binds the
        /// canvas to the VR HUD camera.
        /// </summary>
        public virtual bool IsVRScreen { get { return false; } }

		/// <summary>
		/// Returns if the Screen is Static. Statics Screens are created in "OnAwake" method. Using Prefabs instances.
		/// </summary>
		public  bool StaticScreen
		{
			get { return _StaticScreen; }
			set { _StaticScreen = value; }
		}

        public GameObject firstSelectableObject { get; set; }

        /// <summary>
        /// Unity's implicit bool conversion treats a destroyed object as false, so a stored object
        /// that has since been destroyed falls back to firstSelectableObject.
        /// </summary>
        public GameObject lastSelectedObject
        {
            get
            {
                if (m_lastSelectedObject)
                {
                    return m_lastSelectedObject;
                }

                return firstSelectableObject;
            }
            set { m_lastSelectedObject = value; }
        }

        public virtual GameObject defaultSelectedObjectInScreen
        {
            get { return m_defaultSelectedObjectInScreen; }
            set { m_defaultSelectedObjectInScreen = value; }
        }

        public virtual GameObject lastSelectedObjectInScreen { get { return m_lastSelectedObjectInScreen; } }

        protected GameObject m_lastSelectedObjectInScreen;

        /// <summary>
        /// Builds a new list from the registry values on every access, so callers iterate a copy;
        /// returns null when nothing has registered.
        /// </summary>
        protected List<IHComponent> components
        {
            get
            {
                if (_ComponentsRegistry == null) return null;
                return _ComponentsRegistry.Values.ToList();
            }
        }
        #endregion

        #region Functions

        public virtual Transform GetRootPivot()
        {
            return transform;
        }

        public virtual void InitializeScreen()
        {
            _ComponentsDescriptors = transform.GetComponentsInChildren<AbstractHComponentDescriptor>();

            // VR-Canvas Handle
            if (cameraService != null && IsVRScreen)
            {
                Canvas canvasComponent = GetComponentInChildren<Canvas>();
                if (canvasComponent != null)
                {
                    // The cast gives null when the main logic camera lacks the VR extension, and
                    // the canvas is then left untouched.
                    var vrLogicCamera = cameraService.MainLogicCamera as IVRLogicCameraExtension;
                    if (vrLogicCamera != null)
                    {
                        canvasComponent.worldCamera = vrLogicCamera.VRHudCamera;
                        
                        if (canvasComponent.worldCamera) {
                            canvasComponent.worldCamera.transform.AddChildAndResetItsLocalPositionAndRotation(
                                transform);
                        }
                    }
                }
            }
        }


        public virtual void ShowScreen(object screenData)
        {
            this.screenData = screenData;

            // Handlers are collected first and shown only after every descriptor has been
            // processed, so all of them are initialized before any ShowComponent call.
            List<AbstractHComponent> instancedComponents = new List<AbstractHComponent>();

            for (int i = 0; i < _ComponentsDescriptors.Length; i++)
            {
                AbstractHComponentDescriptor hCOM_Desc = _ComponentsDescriptors[i];
                // Full name with namespace; it must match a dictionary key exactly.
                String tipoDesc = hCOM_Desc.GetType().ToString();

                string handlerTypes;

                //Use a dictionary to get handler type from descriptor type
                if (DescriptorToComponent.TryGetValue(tipoDesc, out handlerTypes))
                {
                    bool showComponent = false;
                    // For example "A.Foo, A.Bar" yields two handler types, both added to the same
                    // descriptor object.
                    var components = handlerTypes.Split(',');

                    foreach (var handlerType in components)
                    {
                        //If is Static and exists any component of this type, don't instanciate it again.
                        Type componentType = Type.GetType(handlerType.Trim());
                        // On a static screen, the first handler type already found below this
                        // screen ends the loop for this descriptor. Handlers that already exist
                        // are not added to instancedComponents, so they get no ShowComponent call
                        // here.
                        if (StaticScreen && (base.GetComponentInChildren(componentType).IsNotNull()))
                        {
                            showComponent = true;
                            break;
                        }

                        // Zenject adds the component to the descriptor's GameObject and injects
                        // it; the cast throws if the type does not derive from AbstractHComponent.
                        AbstractHComponent hComponent = (AbstractHComponent)container
                            .InstantiateComponent(componentType ,hCOM_Desc.gameObject);
                        hComponent.InitializeComponent(this, hCOM_Desc);
                        instancedComponents.Add(hComponent);
                    }

                    //If you show the component you shoudl'n call inject, to avoid conflicts
                    if (!showComponent)
                        container.InjectGameObject(hCOM_Desc.gameObject);
                }
                else
                {
                    // An unmapped descriptor is only logged; the remaining descriptors are still
                    // processed.
                    Debug.LogError("Handler doesn't exists for descriptor [" + tipoDesc + "]");
                }
            }

            foreach (AbstractHComponent comp in instancedComponents)
                comp.ShowComponent(screenData);

        }

        /// <summary>
        /// Same mapping as ShowScreen for descriptors under a runtime-spawned object, but with no
        /// static-screen check and no InjectGameObject call. A null instance does nothing.
        /// </summary>
        protected virtual void ShowScreenChildInstance(GameObject instance)
        {
            if (instance != null)
            {
                List<AbstractHComponent> instancedComponents = new List<AbstractHComponent>();
                AbstractHComponentDescriptor[] _ChildComponentsDescriptors = instance.GetComponentsInChildren<AbstractHComponentDescriptor>();

                for (int i = 0; i < _ChildComponentsDescriptors.Length; i++)
                {
                    AbstractHComponentDescriptor hCOM_Desc = _ChildComponentsDescriptors[i];
                    String tipoDesc = hCOM_Desc.GetType().ToString();

                    string handlerTypes;

                    //Use a dictionary to get handler type from descriptor type
                    if (DescriptorToComponent.TryGetValue(tipoDesc, out handlerTypes))
                    {
                        var components = handlerTypes.Split(',');

                        for (int j = 0; j < components.Length; j++)
                        {
                            AbstractHComponent hComponent = (AbstractHComponent)container.InstantiateComponent(Type.GetType(components[j].Trim()), hCOM_Desc.gameObject);
                            // This is the same descriptor as hCOM_Desc.
                            hComponent.InitializeComponent(this, _ChildComponentsDescriptors[i]);

                            instancedComponents.Add(hComponent);
                        }
                    }
                    else
                    {
                        Debug.LogError("Handler doesn't exists for descriptor [" + tipoDesc + "]");
                    }

                }

                foreach (AbstractHComponent comp in instancedComponents)
                {
                    comp.ShowComponent(screenData);
                }
            }
        }

        /// <summary>
        /// Static screens keep their components visible; otherwise every registered component is
        /// hidden, iterating the copy returned by components.
        /// </summary>
        public virtual void HideScreen()
        {
            if (components == null || StaticScreen)
                return;

            foreach (IHComponent component in components)
            {
                component.HideComponent();
            }
        }

        /// <summary>
        /// Halves the opacity and stops the screen taking input or raycasts; without a CanvasGroup
        /// on this object, nothing changes.
        /// </summary>
        public virtual void GoBack()
        {
            CanvasGroup group = gameObject.GetComponent<CanvasGroup>();

            if (group != null)
            {
                group.alpha = 0.5f;
                group.interactable = false;
                group.blocksRaycasts = false;
            }
        }

        /// <summary>
        /// Restores full opacity and input, then selects lastSelectedObject, which itself falls
        /// back to firstSelectableObject. Only when both are null is defaultSelectedObjectInScreen
        /// selected, and a null there clears the selection.
        /// </summary>
        public virtual void GoFront()
        {
            CanvasGroup group = gameObject.GetComponent<CanvasGroup>();

            if (group != null)
            {
                group.alpha = 1;
                group.interactable = true;
                group.blocksRaycasts = true;
            }

            if (lastSelectedObject != null)
            {
                EventSystem.current.SetSelectedGameObject(lastSelectedObject);
            }
            else
            {
                EventSystem.current.SetSelectedGameObject(defaultSelectedObjectInScreen);
            }
        }
        #endregion

        #region Components

        /// <summary>
        /// Unknown ids are ignored; the registry has to exist first, since ContainsKey is called on
        /// it directly.
        /// </summary>
        public void ShowComponent(string id)
        {
            if (_ComponentsRegistry.ContainsKey(id))
                _ComponentsRegistry[id].ShowComponent();
        }
            

        public void HideComponent(string id)
        {
            if (_ComponentsRegistry.ContainsKey(id))
                _ComponentsRegistry[id].HideComponent();
        }

        [Obsolete]
        public virtual bool MustShowStudentInfo()
        {
            return false;
        }

        public virtual void RegisterComponent(IHComponent component)
        {
            // Registered under its object's name, the id that ShowComponent and HideComponent
            // take.
            if (_ComponentsRegistry == null)
                _ComponentsRegistry = new Dictionary<string, IHComponent>();
            // The cast requires an AbstractHComponent, and a second component whose object has the
            // same name overwrites the first entry.
            _ComponentsRegistry[((AbstractHComponent)component).name] = component;
        }
        #endregion

        /// <summary>
        /// With more than one product screen configured, the product model picks the monitor; with
        /// a value of 1 or less, the result is 0.
        /// </summary>
        public virtual int GetMonitorIndexForThisScreen()
        {
            if (_configuration.GetIntValue("Product_Screen_Number") > 1)
            {
                return _configuration.ProductModel.ProductHudMonitorIndexScreen;
            }

            return 0;
        }

        /// <summary>
        /// Subclasses decide whether the monitor background is shown and which material name it
        /// uses.
        /// </summary>
        public abstract bool MustShowMonitorBackground();
        public abstract string GetMaterialBackgroundName();
    }
}
