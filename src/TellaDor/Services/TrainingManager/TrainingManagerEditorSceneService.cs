/*
 * Runs the in-scene editor for training-manager exercises. InitializeInScene sets up the 2D camera
 * above the exercise's spawn point, subscribes to ground clicks, restores items, free routes,
 * circuit lines and the route creator, adds the command manager and creates the transform gizmos;
 * it must run before Update, Undo or any gizmo call. Clicks either place something in the active
 * creation mode or open the add-item panel. Item edits run as commands so Undo and Redo can
 * reverse them. A gizmo's starting transform is saved when it is shown, and the EndEdit action
 * turns the change into a move, rotate or scale command.
 */
using System.Collections;
using System.Collections.Generic;
using RouteCreator;
using RTG;
using TellaDor.Exceptions;
using TellaDor.Services.TrainingManager;
using TMCommand;
using TrainingManager;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;
using Route = RouteCreator.Route;
using System;

namespace TellaDor.Services.TrainingManager
{
    public partial class TrainingManagerEditorSceneService : MonoService, ITrainingManagerEditorSceneService
    {
        [Inject]
        private ITrainingManagerEditorGlobalService _trainingManagerGlobalService;
        [Inject]
        private IContextService _context;
        [Inject]
        private ISpawnPointService _spawnPointService;
        [Inject]
        private IAWSCameraService _trainingManagerCameraService;
        [Inject]
        private IRegistryService _registryService;
        [Inject]
        private IGUIService _guiService;
        [Inject]
        private IOrchestrator _orchestrator;
        [Inject]
        private IInputService _inputService;
        [Inject]
        private IInputMapService _inputMapService;
        [Inject]
        private TMRuntimeMenu _tmRuntimeMenu;
        [Inject]
        private global::TrainingManager.TMInputToEntitiesManager _tmInputToEntitiesManager;
        [Inject]
        private DiContainer container;
        [Inject]
        private AddItemController _addItemController;
        [SerializeField]
        private RouteCreatorManager routeCreator;
        [InjectOptional]
        private TrainingManagerEditorFreeRouteManager _frManager;
        [InjectOptional]
        private TrainingManagerEditorCircuitLinesManager _lineManager;
        [Inject]
        private IGameObjectCreationService gameObjectCreationService;
        [SerializeField]
        private ItemCreatorManager itemCreator;

        /// <summary>
        /// Each access asks the item creator for the prefab; nothing is cached here.
        /// </summary>
        public GameObject SpawnPointPrefab => itemCreator.GetPrefab(TMItemType.SpawnPoint);
        public GameObject TriggerPrefab => itemCreator.GetPrefab(TMItemType.Trigger);
        public GameObject PalletPrefab => itemCreator.GetPrefab(TMItemType.Pallet);

        //gizmo stuff

        private TrainingManagerEditorGlobalService _tmGlobalService;
        /// <summary>
        /// Concrete types obtained in InitializeInScene by casting the injected interfaces; they
        /// are null if the injected objects are of other types.
        /// </summary>
        private TrainingManagerEditorCameraService _tmCameraService;
        //boolean que indica si ha de crear el prefab en el click
        private bool _createPrefabOnClick = false;
        /// <summary>
        /// Forwards to the free-route manager, so that manager holds the free-route node creation
        /// mode.
        /// </summary>
        private bool createFreeRouteNodeOnClick
        {
            get { return _frManager.createFreeRouteNodeOnClick; }
            set { _frManager.createFreeRouteNodeOnClick = value; }
        }
        /// <summary>
        /// Forwards to the circuit-line manager, which holds the line node creation mode.
        /// </summary>
        private bool createCircuitLineNodeOnclick
        {
            get { return _lineManager.createCircuitLineNodeOnclick; }
            set { _lineManager.createCircuitLineNodeOnclick = value; }
        }
        /// <summary>
        /// Prefab and type remembered by CreateItem, so each further click can create the same
        /// asset again.
        /// </summary>
        private GameObject _prefabToCreate;
        private TMItemType _itemTypeToCreate;

        /// <summary>
        /// Added as a component in InitializeInScene; every Execute, Undo and Redo goes through it.
        /// </summary>
        TMCommand.CommandManager tmCommandManager;

        #region Gizmos
        // Runtime Transform Gizmos
        GameObject rtgApp;
        /// <summary>
        /// Created disabled in InitGizmos and enabled one at a time through ShowGizmo.
        /// </summary>
        ObjectTransformGizmo objectMoveGizmo, objectRotationGizmo, objectScaleGizmo;
        GameObject gizmoTargetObject;
        bool gizmoShowing = false;
        /// <summary>
        /// The target's position, rotation and scale saved when their gizmo is shown; the commands
        /// use them as the values to undo back to.
        /// </summary>
        Vector3 moveGizmoOriginalValues;
        Quaternion rotationGizmoOriginalValues;
        Vector3 scaleGizmoOriginalValues;
        /// <summary>
        /// The setter also makes the runtime menu recheck which buttons can be used.
        /// </summary>
        public bool GizmoShowing
        {
            get
            {
                return gizmoShowing;
            }
            set
            {
                gizmoShowing = value;
                _tmRuntimeMenu.CheckButtonInteraction();
            }
        }
        #endregion

        /// <summary>
        /// The options panel currently open for a selected element, or null.
        /// </summary>
        PanelController itemOptionsPanel;

        #region Start_Awake
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// Sets up the editor in order. It fails through OnServiceFailed if an instance already
        /// exists. Otherwise it takes the SPAWN_POINT parameter, using "1" if it is absent, and
        /// places the camera 40 units above that spawn point. It then restores scene content, adds
        /// the command manager and gizmos, and raises OnServiceReady. A SPAWN_POINT value that is
        /// not an integer makes Convert.ToInt32 throw.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                if (ObjectUtil.IsNotNull(OnServiceFailed))
                {
                    OnServiceFailed(this, Res.Services.ServiceFailedEnum.UNEXPECTED_FAIL, SmkErrors.CommonErrorCodes.ServiceInitializedTwice, string.Format("Service {0} has been instanced twice", ServiceName));
                }
                return;
            }

            _orchestrator.OnLoadComplete += OnloadCompleteMethods;

            _tmGlobalService = _trainingManagerGlobalService as TrainingManagerEditorGlobalService;
            _tmCameraService = _trainingManagerCameraService as TrainingManagerEditorCameraService;
            _tmCameraService.ChangeCameraMode(TmCameraModes.Mode2D);

            var variableValues = _context.OriginalExerciseParameteres;

            string spawn_point;
            if (!variableValues.TryGetValue("SPAWN_POINT", out spawn_point))
            {
                spawn_point = "1";
            }
            SpawnPointDescriptor firstSpawnPoint = _spawnPointService.GetSpawnPointByIndex(Convert.ToInt32(spawn_point));
            _tmCameraService.UpdateCameraPosition(firstSpawnPoint.CalculatedSpawnPoint + new Vector3(0, 40, 0));
            _tmCameraService.Start();

            _tmInputToEntitiesManager.OnClick += OnClick;

            _addItemController.SetCanvasCamera(_tmCameraService.GetCamera());

            itemCreator.Restore();
            _frManager.InitializeInScene();
            _lineManager.InitializeInScene();
            InitRouteCreator();

            _tmRuntimeMenu.RestoreGlobalScripts();

            tmCommandManager = gameObject.AddComponent<TMCommand.CommandManager>();
            InitGizmos();

            // Raycasts stop hitting trigger colliders while editing; FinalizeInScene sets this
            // back to true.
            Physics.queriesHitTriggers = false;

            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady))
            {
                OnServiceReady(this);
            }

            // The gizmo app stays active for the rest of this frame and is then switched off until
            // ShowGizmo activates it.
            StartCoroutine(DisableOnNextFrame(rtgApp));
        }

        IEnumerator DisableOnNextFrame(GameObject go)
        {
            yield return new WaitForEndOfFrame();
            go.SetActive(false);
        }

        /// <summary>
        /// Runs on load complete: hides every screen and activates network entities that are
        /// neither client nor server.
        /// </summary>
        void OnloadCompleteMethods()
        {
            HideLoadingScreen();
            CheckForNetworkEntitiesEnable();
        }

        private void HideLoadingScreen()
        {
            // Unsubscribes the load-complete handler, so it runs for the first load only.
            _orchestrator.OnLoadComplete -= OnloadCompleteMethods;
            _guiService.HideAllScreens();
        }

        private void InitRouteCreator()
        {
            routeCreator.InitializeInScene();
            routeCreator.onUserVehicleRouteCompleted += UserVehicleRouteCompletedHandler;
        }

        private void UserVehicleRouteCompletedHandler(Route route)
        {
            // The spawn point is created at the route's first point and faces the route's initial
            // direction.
            Quaternion initRot = route.InitialRotation();
            CreateItem(null, TMItemType.SpawnPoint, route[0].position, initRot);
            // The new spawn point is moved from last to first and made the initial one with the
            // same angles.
            _tmGlobalService.TMSpawnPointsManager.SwapLastToFirstAndSetAsInitial(initRot.eulerAngles);
        }


        #endregion

        #region End/OnDestroy
        public void FinalizeInScene()
        {
            // Restores the raycast setting changed in InitializeInScene.
            Physics.queriesHitTriggers = true;

            _tmRuntimeMenu.Dispose();

            routeCreator.onUserVehicleRouteCompleted -= UserVehicleRouteCompletedHandler;
            routeCreator.FinalizeInScene();
        }
        #endregion

        private void OnLoad(UnityEngine.Object[] objects)
        {
            IsServiceReady = true;

            if (ObjectUtil.IsNotNull(OnServiceReady))
            {
                OnServiceReady(this);
            }
        }
        /// <summary>
        /// Only marks the service as not ready; no other state is cleared.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        /// <summary>
        /// The first active creation mode handles the click, in this order: prefab, free-route
        /// node, then circuit-line node. With no mode active and no gizmo shown, the click opens
        /// the add-item panel. The panel is aligned to the mouse, its object is moved to the
        /// clicked ground point where a new item will go, the keyboard map is turned off and any
        /// options panel is hidden. With a gizmo shown, the click does nothing here.
        /// </summary>
        public void OnClick(Vector3 ground, UnityEngine.GameObject hitObject, int key)
        {
            if (_createPrefabOnClick || createFreeRouteNodeOnClick || createCircuitLineNodeOnclick)
            {
                if (_createPrefabOnClick)
                {
                    CreateSelectedItem(ground);
                }
                else if (createFreeRouteNodeOnClick)
                {
                    createFreeRouteNode(_frManager.getUnderEditModeRoute(), ground);

                }
                else if (createCircuitLineNodeOnclick)
                {
                    createCircuitLineNode(_lineManager.getUnderEditModeLine(), ground);
                }
            }
            else if (!GizmoShowing)
            {
                // Initial position is used for aligning the panel to the mouse
                Vector3 initialPosition = CalculatePanelPosition(_addItemController.GetPanelTransform());
                _addItemController.GetPanelTransform().position = initialPosition;

                // ground is used for place new item
                _addItemController.gameObject.transform.position = ground;

                _addItemController.EnablePanelRecursively(false);
                _addItemController.EnablePanel(true);
                _inputMapService.SetKeyboardMapEnabled(false);
                HideItemOptionsPanel();
            }
        }

        /// <summary>
        /// Keeps the panel on screen. The panel extends right and down from the mouse, so it is
        /// flipped left by its width or up by its height. Example: screen 1920 wide, mouse at
        /// (1800, 100), panel 300×250. 1800 + 300 &gt; 1920 gives x = 1500, and 100 − 250 &lt; 0
        /// gives y = 350.
        /// </summary>
        private Vector3 CalculatePanelPosition(Transform panelTransform)
        {
            Vector3 initialPosition = Input.mousePosition;
            Rect panelRectTransform = (panelTransform as RectTransform).rect;

            if ((initialPosition.x + panelRectTransform.width) > Screen.width)
            {
                initialPosition.x -= panelRectTransform.width;
            }
            if ((initialPosition.y - panelRectTransform.height) < 0)
            {
                initialPosition.y += panelRectTransform.height;
            }
            return initialPosition;
        }

        public bool IsCreateOnClickType(TMItemType type)
        {
            // Only these two types stay in create-on-click mode after being placed.
            return type == TMItemType.Asset || type == TMItemType.LogSimAsset;
        }

        /// <summary>
        /// A null prefab is replaced by the item creator's prefab for the type. Every call resets
        /// create-on-click: asset types keep placing the same prefab on later clicks, and any other
        /// type turns the mode off. The add-item panel is always closed.
        /// </summary>
        public GameObject CreateItem(GameObject prefab, TMItemType type, Vector3 ground, Quaternion q)
        {
            prefab = prefab == null ? itemCreator.GetPrefab(type) : prefab;
            GameObject go = itemCreator.CreateItem(prefab, type, ground, q);

            // Configure to create on click if asset
            _createPrefabOnClick = IsCreateOnClickType(type);
            if (_createPrefabOnClick)
            {
                _prefabToCreate = prefab;
                _itemTypeToCreate = type;
            }

            _addItemController.EnablePanel(false);
            return go;
        }

        public void Execute(TMCommand.ITMCommand command)
        {
            tmCommandManager.Execute(command);
        }

        public void Undo()
        {
            // Ignored while a gizmo is shown or a develop panel is open; otherwise it also leaves
            // create-on-click mode.
            if (!GizmoShowing && !_tmRuntimeMenu.IsAnyDevelopPanelOpen())
            {
                tmCommandManager.Undo();
                _createPrefabOnClick = false;
            }
        }

        public void Redo()
        {
            // Blocked under the same conditions as Undo, and also leaves create-on-click mode.
            if (!GizmoShowing && !_tmRuntimeMenu.IsAnyDevelopPanelOpen())
            {
                tmCommandManager.Redo();
                _createPrefabOnClick = false;
            }
        }

        public void DeleteItem(GameObject item, TMItemType itemType, string guid = "")
        {
            // Deletion runs as a command so it can be undone.
            DeleteItemCommand command = new DeleteItemCommand(item);
            Execute(command);
        }

        public void CreateUserVehicleRoute()
        {
            routeCreator.CreateUserVehicleRoute();
        }

        public void CreateTrafficRoute(IEnumerable<VehicleFactory.TrafficVehicleInfo.Id> trafficVehicles)
        {
            // Uses the first CursorController under the menu, including inactive ones, to show the
            // loading state.
            CursorController[] cursors = _tmRuntimeMenu.GetComponentsInChildren<CursorController>(true);
            cursors[0].loading();
            StartCoroutine(CreateTrafficLoading(trafficVehicles, cursors[0]));
        }

        /// <summary>
        /// Three frames pass before the traffic route is built; the cursor shows loaded only after
        /// CreateTrafficRoute returns.
        /// </summary>
        public IEnumerator CreateTrafficLoading(IEnumerable<VehicleFactory.TrafficVehicleInfo.Id> trafficVehicles, CursorController cursor)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            routeCreator.CreateTrafficRoute(trafficVehicles);
            cursor.loaded();
        }

        public void createLine(Vector3 initPos)
        {
            _lineManager.createCircuitLine(initPos);
            // Later clicks on the ground add nodes to the line under edit until EndEdit.
            createCircuitLineNodeOnclick = true;

            _addItemController.SetInputMapsEnabled(true);
        }

        public void crateFreeRoute(Vector3 initPos)
        {
            _frManager.createFreeRoute(initPos);
            // Later clicks add nodes to the free route under edit until EndEdit.
            createFreeRouteNodeOnClick = true;

            _addItemController.SetInputMapsEnabled(true);
        }

        public void createFreeRouteNode(FreeRouteController freeRoute, Vector3 pos)
        {
            _frManager.createFreeRouteNode(freeRoute, pos);
        }

        public void createCircuitLineNode(CircuitLineController line, Vector3 pos)
        {
            _lineManager.createCircuitLineNode(line, pos);
        }

        void InitGizmos()
        {
            // The gizmo app prefab is loaded from Resources; if it does not instantiate, no gizmos
            // are created.
            rtgApp = Instantiate(Resources.Load("Prefabs/tm_RTGApp")) as GameObject;
            if (rtgApp == null)
            {
                Debug.LogError("Couldn't instantiate Runtime Transform Gizmos!");
                return;
            }

            rtgApp.GetComponentInChildren<RTG.RTFocusCamera>().SetTargetCamera(_tmCameraService.GetCamera());

            // Configuration runs before the gizmos are created; each gizmo starts disabled.
            RTGConfigure.ConfigureRTG();
            objectMoveGizmo = RTGizmosEngine.Get.CreateObjectMoveGizmo();
            objectMoveGizmo.Gizmo.SetEnabled(false);
            objectRotationGizmo = RTGizmosEngine.Get.CreateObjectRotationGizmo();
            objectRotationGizmo.Gizmo.SetEnabled(false);
            objectScaleGizmo = RTGizmosEngine.Get.CreateObjectScaleGizmo();
            objectScaleGizmo.Gizmo.SetEnabled(false);
        }

        /// <summary>
        /// Activates the gizmo app, attaches the gizmo to the target and turns the keyboard map
        /// back on. Other gizmos are not disabled here.
        /// </summary>
        public void ShowGizmo(ObjectTransformGizmo objectTransformGizmo, GameObject targetObject)
        {
            rtgApp.SetActive(true);
            objectTransformGizmo.SetTargetObject(targetObject);
            objectTransformGizmo.Gizmo.SetEnabled(true);

            GizmoShowing = true;
            gizmoTargetObject = targetObject;
            _inputMapService.SetKeyboardMapEnabled(true);
        }

        public void ShowMoveGizmo(GameObject targetObject)
        {
            ShowGizmo(objectMoveGizmo, targetObject);
            // Saved right after the gizmo is shown, before any drag, so it holds the position to
            // undo back to.
            moveGizmoOriginalValues = targetObject.transform.position;
        }

        public void ShowRotationGizmo(GameObject targetObject)
        {
            ShowGizmo(objectRotationGizmo, targetObject);
            rotationGizmoOriginalValues = targetObject.transform.rotation;
        }

        public void ShowScaleGizmo(GameObject targetObject)
        {
            ShowGizmo(objectScaleGizmo, targetObject);
            scaleGizmoOriginalValues = targetObject.transform.localScale;
        }

        /// <summary>
        /// Commits the first enabled gizmo, checked in the order move, rotation, scale.
        /// </summary>
        private void ResolveGizmo()
        {
            if (objectMoveGizmo.Gizmo.IsEnabled)
            {
                MoveItem();
            }
            else if (objectRotationGizmo.Gizmo.IsEnabled)
            {
                RotateItem();
            }
            else if (objectScaleGizmo.Gizmo.IsEnabled)
            {
                ScaleItem();
            }
        }

        private void MoveItem()
        {
            // If the target was destroyed while the gizmo was open, no command is recorded, but
            // the gizmo is still freed.
            if (gizmoTargetObject != null)
            {
                MoveItemCommand moveItemCommand =
                    new MoveItemCommand(gizmoTargetObject, moveGizmoOriginalValues, gizmoTargetObject.transform.position);
                Execute(moveItemCommand);
            }
            FreeGizmo(objectMoveGizmo);
        }

        private void RotateItem()
        {
            if (gizmoTargetObject != null)
            {
                RotateItemCommand rotateItemCommand =
                    new RotateItemCommand(gizmoTargetObject, rotationGizmoOriginalValues, gizmoTargetObject.transform.rotation);
                Execute(rotateItemCommand);
            }
            FreeGizmo(objectRotationGizmo);
        }

        private void ScaleItem()
        {
            if (gizmoTargetObject != null)
            {
                ScaleItemCommand scaleItemCommand =
                    new ScaleItemCommand(gizmoTargetObject, scaleGizmoOriginalValues, gizmoTargetObject.transform.localScale);
                Execute(scaleItemCommand);
            }
            FreeGizmo(objectScaleGizmo);
        }

        /// <summary>
        /// Disables the gizmo, clears the target and deactivates the gizmo app.
        /// </summary>
        private void FreeGizmo(ObjectTransformGizmo objectTransformGizmo)
        {
            objectTransformGizmo.Gizmo.SetEnabled(false);
            GizmoShowing = false;
            gizmoTargetObject = null;
            rtgApp.SetActive(false);
        }
        #region Update
        void Update()
        {
            // EndEdit cancels every creation mode and commits any open gizmo edit as an
            // undoable command. Free-route and line node gizmos are resolved by their own managers
            // as well.
            if (_inputService.GetButtonDown(ActionsConstants.EndEdit))
            {
                _createPrefabOnClick = false;
                // Node creation modes are cleared only when a route or line is under edit.
                if (ObjectUtil.IsNotNull(_frManager.getUnderEditModeRoute()))
                {
                    createFreeRouteNodeOnClick = false;
                }
                if (ObjectUtil.IsNotNull(_lineManager.getUnderEditModeLine()))
                {
                    createCircuitLineNodeOnclick = false;
                }
                _lineManager._underInitCreationLine = false;
                _frManager._underInitCreationRoute = false;
                if (GizmoShowing)
                {
                    ResolveGizmo();
                    // Free-route and line managers commit gizmos on their own selected nodes.
                    if (ObjectUtil.IsNotNull(_frManager._selectedNode)) _frManager.OnResolveGizmo(_inputMapService);
                    if (ObjectUtil.IsNotNull(_lineManager._selectedNode)) _lineManager.OnResolveGizmo(_inputMapService);
                }
            }

            // Undo and Redo are checked after EndEdit, so in a frame with both, the gizmo edit is
            // committed first and can be undone in the same frame.
            if (_inputService.GetButtonDown(ActionsConstants.Undo))
            {
                Undo();
            }

            if (_inputService.GetButtonDown(ActionsConstants.Redo))
            {
                Redo();
            }
        }
        #endregion

        public void EnableCreateOnClick(bool enable)
        {
            _createPrefabOnClick = enable;
        }

        public void CreateSelectedItem(Vector3 ground)
        {
            // Uses the prefab and type remembered by the last asset CreateItem call.
            CreateItemCommand command = new CreateItemCommand(_prefabToCreate, _itemTypeToCreate, ground, this);
            Execute(command);
        }

        public bool IsItemSelected()
        {
            // True while an asset is ready to place or a gizmo is shown.
            return _createPrefabOnClick || GizmoShowing;
        }

        public PanelController ItemOptionsPanel
        {
            get { return itemOptionsPanel; }
            // The current panel is hidden before the new one is stored, so at most one options
            // panel is open.
            set
            {
                HideItemOptionsPanel();
                itemOptionsPanel = value;
            }
        }

        /// <summary>
        /// Closes the panel in the way its type needs: a popup Close, a recursive disable, or
        /// destroying the enclosing free-route or circuit-line canvas. The field is cleared in
        /// every case.
        /// </summary>
        public void HideItemOptionsPanel()
        {
            if (itemOptionsPanel == null) return;

            if (itemOptionsPanel is EditRoutePanelController)
            {
                itemOptionsPanel.GetComponentInParent<EditRoutePopupUI>().Close();
            }
            else if (itemOptionsPanel is ItemController)
            {
                itemOptionsPanel.EnablePanelRecursively(false);
            }
            else if (itemOptionsPanel is FreeRoutePanelController)
            {
                DestroyImmediate(itemOptionsPanel.GetComponentInParent<EditFreeRoutesCanvas>().gameObject);
            }

            else if (itemOptionsPanel is CircuitLinePanelController)
            {
                DestroyImmediate(itemOptionsPanel.GetComponentInParent<EditCircuitLinesCanvas>().gameObject);
            }

            itemOptionsPanel = null;
        }

        private void CheckForNetworkEntitiesEnable()
        {
            //Takes all network entities in scene and active it if not server and not client
            NetworkIdentity[] all_network_enities = Resources.FindObjectsOfTypeAll<NetworkIdentity>();

            foreach (var ne in all_network_enities)
            {
                if (!ne.isClient && !ne.isServer)
                {
                    ne.gameObject.SetActive(true);
                }
            }

        }
    }
}
