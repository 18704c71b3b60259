/*
 * Edits the free routes of the exercise open in the training-manager editor and keeps their scene
 * objects, selection and per-route script text in step. Construct takes the route list from the
 * global exercise service, Initialize injects and initializes each route and loads its first
 * script, and InitializeInScene then rebuilds nodes, prefabs and characters from serialized node
 * settings. Two dictionaries keyed by route id, one of script text and one of line renderers, sit
 * beside the route list, and deletion removes a route from all three. The selected node's route
 * and node ids are parsed from its GameObject name, so most editing calls depend on a node being
 * selected. Opening another exercise tears the scene objects down and runs Initialize and
 * InitializeInScene again in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MojoSharp;
using MojoSharp.IO;
using MojoSharp.Parseator.Report;
using RouteCreator;
using UnityEngine;
using Zenject;
using TellaDor.Services.TrainingManager.UI;
using static FreeRoutesInstaller;
using TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    public partial class TrainingManagerEditorFreeRouteManager : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// Holds the exercise whose FreeRoutes list this manager works on; Construct reads that
        /// list from it and registers this manager on it.
        /// </summary>
        [InjectOptional]
        private readonly TrainingManagerEditorGlobalService trainingManagerGlobalService;

        [InjectOptional]
        private readonly ITrainingManagerEditorSceneService _tmEditorSceneService;

        [InjectOptional]
        private TMRuntimeDialog _tmRuntimeDialog;

        [InjectOptional]
        private IOrchestrator _orchestrator;

        [InjectOptional]
        private ILocalizationService _localizationService;

        [InjectOptional]
        private IAWSCameraService _logicCamera;

        [InjectOptional]
        private FreeRouteSettings _settings;

        /// <summary>
        /// Node currently selected in the editor; its GameObject name carries the node id in its
        /// second underscore part and the route id in its last part.
        /// </summary>
        [HideInInspector]
        public FreeRouteNode _selectedNode;

        /// <summary>
        /// Routes handled here, taken from the exercise in Construct and taken again when another
        /// exercise is opened.
        /// </summary>
        public List<FreeRouteController> _freeRoutes;
        public DiContainer _container = null;

        /// <summary>
        /// Set by Update once the selected node's transform leaves its stored nodePos, and cleared
        /// when a left mouse release ends that move.
        /// </summary>
        private bool _selectedNodeMoving;
        private bool _createFreeRouteNodeOnClick;

        /// <summary>
        /// used for setting the first nodes in creation, and know if the route is being created and we are just creating
        /// the first node and chest.
        /// </summary>
        [HideInInspector]
        public bool _underInitCreationRoute;

        /// <summary>
        /// Bitmask of the three ground layers, built in Initialize.
        /// </summary>
        [HideInInspector]
        public int groundLayerMask;

        [HideInInspector]
        public Camera _cam;

        private bool _isCameraMoving;
        /// <summary>
        /// Camera position seen in the previous Update, compared each frame to find the frame in
        /// which the camera stops.
        /// </summary>
        private Vector3 _lasCamPos;
        private FreeRouteController.FreeRouteFactory _freeRouteFactory;
        /// <summary>
        /// Script text per route id; validation skips entries holding an empty string, and saving
        /// writes each entry to its route's script files.
        /// </summary>
        [HideInInspector]
        public Dictionary<int, string> _routeIdsWithMojoScripts;

        /// <summary>
        /// Line renderer per route id; deleteConfirm and setRouteLineRendererEnabled read it with
        /// the indexer, which throws KeyNotFoundException when a route has no entry.
        /// </summary>
        [SerializeField]
        public Dictionary<int, FreeRouteLineRenderer> _lineRenderers;

        /// <summary>
        /// activate this flag if you want to create new nodes when just clicking in the map
        /// </summary>
        public bool createFreeRouteNodeOnClick
        {
            get { return _createFreeRouteNodeOnClick; }

            set
            {
                // Setting the flag goes through a check that can refuse to turn it off.
                conditionalCreateNodeOnClickSet(value);
            }
        }

        /// <summary>
        /// Turning the flag on only stores it. Turning it off while the one editable route has
        /// fewer than two nodes shows a popup and puts the flag back to true, so node creation
        /// keeps going. Otherwise the flag stays false and the editable route, if any, leaves edit
        /// mode.
        /// </summary>
        private void conditionalCreateNodeOnClickSet(bool value)
        {
            _createFreeRouteNodeOnClick = value;

            if (!_createFreeRouteNodeOnClick)
            {
                FreeRouteController routeUnderEdit = getUnderEditModeRoute();

                // getUnderEditModeRoute returns null unless exactly one route is editable, so with
                // none or several nothing is checked or reset.
                if ((routeUnderEdit != null) && (routeUnderEdit.routeData.nodes.nodeCount < 2))
                {
                        string popUpTitle = _localizationService.Get("hud_not_available_title");
                        string popUpSubtitle = _localizationService.Get("locution_1931");
                        showPopUp(popUpTitle, popUpSubtitle);
                        // The field already holds false from the first line of this method, so
                        // true is written back here.
                        _createFreeRouteNodeOnClick = true;
                        return;
                }


                _createFreeRouteNodeOnClick = false;
                if (routeUnderEdit != null)
                {
                    routeUnderEdit.editionStatus = false;
                }
            }
        }

        /// <summary>
        /// Zenject injection method; it reads trainingManagerGlobalService without a null check
        /// even though that field is optional.
        /// </summary>
        [Inject]
        void Construct(DiContainer container, FreeRouteController.FreeRouteFactory freeRouteFactory)
        {
            _container = container;
            _freeRouteFactory = freeRouteFactory;
            _freeRoutes = trainingManagerGlobalService.Exercise.TrainingManagerExercise.FreeRoutes;
            trainingManagerGlobalService.TMFreeRouteManager = this;
        }

        public void Initialize()
        {
            // NameToLayer gives a layer index, and shifting 1 by it yields that layer's bit; for
            // layers 8, 9 and 10 the combined mask is 256 | 512 | 1024 = 1792. A missing layer
            // name gives -1, and because C# masks the shift count to five bits, 1 << -1 sets only
            // the top bit.
            int groundMask = 1 << LayerMask.NameToLayer("P_Ground");
            int sandTerrainMask = 1 << LayerMask.NameToLayer("P_SandTerrain");
            int groundTerrainMask = 1 << LayerMask.NameToLayer("P_GroundTerrain");

            groundLayerMask = groundMask | sandTerrainMask | groundTerrainMask;

            // Both dictionaries are created anew, so running Initialize again after an exercise
            // opens drops every earlier script and line renderer entry.
            _routeIdsWithMojoScripts = new Dictionary<int, string>();
            _lineRenderers = new Dictionary<int, FreeRouteLineRenderer>();

            for (int i = 0; i < _freeRoutes.Count; i++)
            {
                // Dependencies are injected into each route before its own Initialize runs.
                _container.Inject(_freeRoutes[i]);
                _freeRoutes[i].Initialize();
                // Only the last path segment is kept, for example "/a/b/Exercise1" gives
                // "Exercise1", and it is used as the folder for script files.
                string exercisePath = Path.GetFileName(trainingManagerGlobalService.ExercisePath);

                // Only the route's first script is read from disk; its text is then stored under
                // the route id through updateMojoScriptsInManager.
                if (_freeRoutes[i].routeData.Scripts.Count > 0)
                {
                    TMScript script = _freeRoutes[i].routeData.Scripts.ElementAt(0);
                    string scriptContent = FileIO.ReadScript(exercisePath, script.FileName);
                    updateMojoScriptsInManager(_freeRoutes[i], scriptContent);
                }
            }
        }

        /// <summary>
        /// Unity editor callback; routes with fewer than two nodes are skipped because they have no
        /// segment to draw.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (_freeRoutes == null || _freeRoutes.Count() == 0)
            {
                return;
            }

            _freeRoutes.ForEach((fr) =>
            {
                if (fr.routeData.nodes.nodeCount >= 2)
                {
                    fr.OnDrawGizmos();
                }
            });
        }

        /// <summary>
        /// Marks the route as in initial creation, which keeps Update from treating the first
        /// node's placement as a finished drag, then builds the route from the factory, adds it to
        /// the list and prepares its first node.
        /// </summary>
        public void createFreeRoute(Vector3 initPos)
        {
            this._underInitCreationRoute = true;
            FreeRouteController newFreeRoute = _freeRouteFactory.Create(initPos);
            newFreeRoute.InitCreatedFromFactoryFreeRoute(initPos);
            this._freeRoutes.Add(newFreeRoute);

            newFreeRoute.routeData.nodes[0].setNodeSprites();
            newFreeRoute.routeData.nodes[0].moveUp();
        }

        /// <summary>
        /// Tries baseName_0 up to baseName_N, where N is the route count. That makes N + 1
        /// candidates against N routes, each of which can block only one name, so one candidate is
        /// always free. For example, with base "R" and routes named "R_0" and "R_2", "R_0" is taken
        /// and "R_1" is returned.
        /// </summary>
        public string GenerateName()
        {
            string partialName = this._settings.routeDefaultSettings.baseName;
            for (int i = 0; i <= this._freeRoutes.Count; i++)
            {
                var proposedName = $"{partialName}_{i}";

                if (this.CanUseName(proposedName))
                {
                    return proposedName;
                }
            }

            return partialName;
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so "R_1" and "r_1" count as different names.
        /// </summary>
        private bool CanUseName(string name)
        {
            foreach (var route in this._freeRoutes)
            {
                if (route.routeData.name.Equals(name))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Removes a route entirely: its character, every node, its script files (queued for
        /// removal), its script entry, its list entry and its line renderer.
        /// </summary>
        private void deleteConfirm(FreeRouteController frc)
        {
            // This resolves to the class's own Destroy(GameObject) overload, so the object is
            // destroyed immediately and a null object is ignored.
            Destroy(frc._character.gameObject);

            frc.routeData.nodes.ForEach((node) =>
            {
                DestroyImmediate(node.gameObject);
            });

            // Script files are only queued on the global service here; nothing is deleted from
            // disk in this method.
            foreach (TMScript script in frc.routeData.Scripts)
            {
                trainingManagerGlobalService.AddScriptToRemove(script.FileName);
            }

            _routeIdsWithMojoScripts.Remove(frc.routeData.id);
            _freeRoutes.Remove(frc);

            // The route id is still readable after the list removal because frc is held locally.
            Destroy(_lineRenderers[frc.routeData.id].gameObject);
            _lineRenderers.Remove(frc.routeData.id);
        }

        public void showDialog(string title, string subtitle, string content, Action confirm, Action cancel)
        {
            _tmRuntimeDialog.ShowDialog(title, subtitle, content, confirm, cancel);
        }

        /// <summary>
        /// The route is deleted only when the dialog is confirmed; cancel just closes the dialog.
        /// </summary>
        public void deleteFreeRoute(FreeRouteController frc)
        {
            string title = _localizationService.Get("locution_1932");

            string subtitle = _localizationService.Get("locution_1933");
            Action confirm = () =>
            {
                deleteConfirm(frc);
            };

            showDialog(title, subtitle, "", confirm, _tmRuntimeDialog.Close);
        }

        public void setRouteEditMode(FreeRouteController freeRoute, bool status)
        {
            // Enforces at most one route in edit mode. With none currently editable the given
            // status is applied directly.
            int nEditableRoutes = _freeRoutes.Count(route => route.editionStatus == true);
            if (nEditableRoutes > 1)
            {
                Debug.LogError("Only one route can be edited at a time");
                return;
            }
            else if (nEditableRoutes == 1)
            {
                // When another route is editable and this one is being turned on, the other is
                // switched off first. Turning a route off applies to that route even if it is not
                // the editable one.
                if (status && _freeRoutes.Find(route => route.editionStatus == true) != freeRoute)
                {
                    _freeRoutes.Find(route => route.editionStatus == true).editionStatus = false;
                }
                freeRoute.editionStatus = status;
            }
            else
            {
                freeRoute.editionStatus = status;
            }
        }

        /// <summary>
        /// Nodes are added only while the route is in edit mode; otherwise the call only logs an
        /// error.
        /// </summary>
        public void createFreeRouteNode(FreeRouteController freeRoute, Vector3 pos)
        {
            if (freeRoute.editionStatus)
            {
                freeRoute.createFreeRouteNode(pos);
                // Once the route has at least two nodes, the newest node gets its UI transform
                // set; a route's first node is not handled here.
                if (freeRoute.routeData.nodes.nodeCount > 1)
                {
                    freeRoute.routeData.nodes[freeRoute.routeData.nodes.nodeCount - 1].setNodeUITransform();
                }
            }
            else
            {
                Debug.LogError("Route is not in edition mode");
            }
        }

        /// <summary>
        /// The route is found through the selected node's name, so this needs a selected node whose
        /// route still exists.
        /// </summary>
        public void allSelectedRouteNodesPartOfRenderPath()
        {
            foreach (FreeRouteNode node in getSelectedRoute().routeData.nodes)
            {
                node.isPartOfLineRenderPath = true;
            }
        }

        public void allNodesPartOfRenderPath(FreeRouteController frc)
        {
            foreach (FreeRouteNode node in frc.routeData.nodes)
            {
                node.isPartOfLineRenderPath = true;
            }
        }

        /// <summary>
        /// Advances only the routes that are playing; ToList gathers them before any route's Update
        /// runs.
        /// </summary>
        public void Update()
        {
            if (_freeRoutes != null)
            {
                _freeRoutes.Where(fr => fr.isPlaying).ToList().ForEach((fr) =>
                {
                    fr.Update();
                });
            }

            // Finishes a node drag. Any difference between the node's transform and its stored
            // nodePos marks a move, and a left mouse release outside initial route creation then
            // commits the new position, puts every node of the route on the render path and lets
            // the route react through OnRouteClosed.
            if (ObjectUtil.IsNotNull(_selectedNode))
            {
                if (_selectedNode.gameObject.transform.position != _selectedNode.nodePos)
                {
                    _selectedNodeMoving = true;
                }

                bool selectedNodeMovementFinished = (_selectedNodeMoving && Input.GetMouseButtonUp(0) && !_underInitCreationRoute);
                if (selectedNodeMovementFinished)
                {
                    _selectedNode.nodePos = _selectedNode.transform.position;

                    if (!_selectedNode.isPartOfLineRenderPath)
                    {
                        _selectedNode.isPartOfLineRenderPath = true;
                    }

                    allSelectedRouteNodesPartOfRenderPath();
                    getSelectedRoute().OnRouteClosed();
                    _selectedNodeMoving = false;

                    // this enables the ability to click nodes again, which is disabled when editing the some
                    // prefab/floor of some already editable node
                    _selectedNode.setNodeUIClickable(true);
                }
            }

            // Rebuilds route lines once the camera stops. If the position is A in frame 1, B in
            // frame 2 and still B in frame 3, frame 2 sets _isCameraMoving, frame 3 sees it set
            // with an unchanged position and rebuilds, then clears the flag, so the rebuild runs
            // once per stop.
            if (ObjectUtil.IsNotNull(_cam))
            {
                if (_isCameraMoving && _lasCamPos == _cam.transform.position)
                {
                    _freeRoutes.ForEach(route =>
                    {
                        // Only routes with a floor path get their line renderer set.
                        if (ObjectUtil.IsNotNull(route._floorPath))
                        {
                            route.routeLineRendererSet();
                        }
                    });
                }
                _isCameraMoving = (_lasCamPos != _cam.transform.position) ? true : false;
                _lasCamPos = _cam.transform.position;
            }
        }

        /// <summary>
        /// Starts playback of every route in the list.
        /// </summary>
        public void setAllFreeRoutesReady()
        {
            _freeRoutes.ForEach(fr =>
            {
                if (!fr.editionStatus)
                {
                    fr.editionStatus = false;
                }
            });
            _freeRoutes.ForEach(fr =>
            {
                fr.play();
            });
        }

        /// <summary>
        /// Needs _logicCamera to be present. Each route is switched into edit mode while its nodes
        /// are rebuilt from the serialized settings, and is left out of edit mode at the end.
        /// </summary>
        public void InitializeInScene()
        {
            _cam = _logicCamera.MainCamera.GetComponentInChildren<Camera>();

            for (int i = 0; i < _freeRoutes.Count; i++)
            {
                _freeRoutes[i].editionStatus = true;
                foreach (FreeRouteNode.Settings item in _freeRoutes[i].routeData.nodeSettingsSerializable)
                {
                    _freeRoutes[i].initializeFreeRouteNode(item.nodePos, item.id, item.belongingRouteId, item);
                }

                // Older data may hold nodes that are off the line render path; when any are found,
                // every node is put on the path and the node collection is marked dirty.
                bool areThereNodesToAdapt = _freeRoutes[i].routeData.nodeSettingsSerializable.Any(node => node.isPartOfLineRenderPath == false);

                if (areThereNodesToAdapt)
                {
                    allNodesPartOfRenderPath(_freeRoutes[i]);
                    _freeRoutes[i].routeData.nodes.setDirty();
                }

                string prefabGameObject = _freeRoutes[i].routeData.prefab;
                _freeRoutes[i].instantiateByName(prefabGameObject);
                // The serialized flag is true during the character placement only when no nodes
                // had to be changed, and it is reset to false straight after.
                _freeRoutes[i]._isRouteSetFromSerialized = !areThereNodesToAdapt;
                _freeRoutes[i].editionStatus = false;
                _freeRoutes[i].setCharacterInitPosAndRot();
                _freeRoutes[i]._isRouteSetFromSerialized = false;
            }
        }

        /// <summary>
        /// True only for nodes that are neither first nor last; with four nodes, ids 1 and 2 are
        /// inner and ids 0 and 3 are not.
        /// </summary>
        public bool isSelectedNodeInner()
        {
            int nodeCount = getSelectedRoute().routeData.nodes.nodeCount;
            int nodeId = getNodeIdFromSelectedNode();
            return (nodeId != (nodeCount - 1)) && (nodeId != 0);
        }

        public bool isSelectedNodeTheFirst()
        {
            int nodeId = getNodeIdFromSelectedNode();
            return (nodeId == 0);
        }

        /// <summary>
        /// Returns null when no route or more than one route is in edit mode.
        /// </summary>
        public FreeRouteController getUnderEditModeRoute()
        {
            if (_freeRoutes.Where(route => route.editionStatus == true).Count() != 1)
            {
                return null;
            }
            return _freeRoutes.Find(route => route.editionStatus == true);
        }

        public FreeRouteController getFrcFromRouteId(int routeId)
        {
            return _freeRoutes.Find(x => x.routeData.id == routeId);
        }

        public FreeRouteController getSelectedRoute()
        {
            return getFrcFromSelectedNodeTransform();
        }

        /// <summary>
        /// With a name such as "X_3_7", the last part gives route id 7; a part that is not a number
        /// makes int.Parse throw FormatException.
        /// </summary>
        public int getRouteIdFromSelectedNode()
        {
            if (_selectedNode == null)
            {
                Debug.LogError("No node selected");
                return -1;
            }

            string[] nameParts = _selectedNode.gameObject.name.Split('_');
            return int.Parse(nameParts[nameParts.Length - 1]);
        }

        /// <summary>
        /// With a name such as "X_3_7", the second part gives node id 3; a name without an
        /// underscore makes the index throw.
        /// </summary>
        public int getNodeIdFromSelectedNode()
        {
            if (_selectedNode == null)
            {
                Debug.LogError("No node selected");
                return -1;
            }
            string[] nameParts = _selectedNode.gameObject.name.Split('_');
            return int.Parse(nameParts[1]);
        }

        public FreeRouteController getFrcFromSelectedNodeTransform()
        {
            // The selected node's name is parsed again for every route the predicate checks, and
            // Find returns null when no route has that id.
            FreeRouteController nfrc = _freeRoutes.Find(route => route.routeData.id == getRouteIdFromSelectedNode());

            return nfrc;
        }

        public void setRouteName(FreeRouteController frc, string name)
        {
            frc.setRouteName(name);
        }

        public void setEntity(FreeRouteController frc, string entity)
        {
            frc.setEntity(entity);
        }

        /// <summary>
        /// This and the other per-node setters below use the selected node's id as the node index
        /// within the given route.
        /// </summary>
        public void setLights(FreeRouteController frc, bool value)
        {
            int nodeId = getNodeIdFromSelectedNode();
            frc.setLights(nodeId, value);
        }

        public void setBackwards(FreeRouteController frc, bool value)
        {
            int nodeId = getNodeIdFromSelectedNode();
            frc.setBackwards(nodeId, value);
        }

        public void setForceSpeedBool(FreeRouteController frc, bool value)
        {
            int nodeId = getNodeIdFromSelectedNode();
            frc.setForceSpeedBool(nodeId, value);
        }

        public void setForcedSpeed(FreeRouteController frc, float speed) {
            int nodeId = getNodeIdFromSelectedNode();
            frc.setForcedSpeed(nodeId, speed);
        }

        /// <summary>
        /// Initial speed and loop belong to the whole route, so these two setters do not read the
        /// selection.
        /// </summary>
        public void setInitialSpeed(FreeRouteController frc, float speed) {
            frc.routeData.initialSpeed = speed;
        }

        public void setMaxSpeed(FreeRouteController frc, float speed)
        {
            int nodeId = getNodeIdFromSelectedNode();
            frc.setMaxSpeed(nodeId, speed);
        }

        public void setAcceleration(FreeRouteController frc, float accel)
        {
            int nodeId = getNodeIdFromSelectedNode();
            frc.setAcceleration(nodeId, accel);
        }

        public void setBrakeIntensity(FreeRouteController frc, float brake)
        {
            int nodeId = getNodeIdFromSelectedNode();
            frc.setBrakeIntensity(nodeId, brake);
        }

        public void setLoop(FreeRouteController frc, bool value)
        {
            frc.routeData.loop = value;
        }

        public void setPassive(FreeRouteController frc, bool value)
        {
            int nodeId = getNodeIdFromSelectedNode();
            frc.setPassive(nodeId, value);
        }

        /// <summary>
        /// Destroys immediately and ignores null; deleteConfirm uses this overload.
        /// </summary>
        public void Destroy(GameObject go)
        {
            if (go != null) DestroyImmediate(go);
        }

        /// <summary>
        /// Copies the previous node's data into the selected node while keeping the selected node's
        /// own position, so the selected node id must be at least 1.
        /// </summary>
        public void setSelectedDataAsPreviousNode()
        {
            int nodeId = getNodeIdFromSelectedNode();
            FreeRouteController frc = getFrcFromSelectedNodeTransform();
            Vector3 pos = frc.routeData.nodes[nodeId].nodePos;
            frc.routeData.nodes[nodeId].clone(frc.routeData.nodes[nodeId - 1], pos);
        }

        /// <summary>
        /// Closes an open free-route options panel by destroying its EditFreeRoutesCanvas, then
        /// writes the stored script text of each route into every script file that route lists,
        /// inside the exercise folder.
        /// </summary>
        public void SaveFreeRouteScripts()
        {
            if (_tmEditorSceneService.ItemOptionsPanel != null && _tmEditorSceneService.ItemOptionsPanel is FreeRoutePanelController)
            {
                DestroyImmediate(_tmEditorSceneService.ItemOptionsPanel.GetComponentInParent<EditFreeRoutesCanvas>().gameObject);
            }

            if (_freeRoutes.Count > 0)
            {
                string loc = Path.GetFileName(trainingManagerGlobalService.ExercisePath);

                // The keys are copied to a list because entries are removed inside the loop, which
                // would otherwise make the dictionary enumerator throw InvalidOperationException.
                foreach (var routeIdMojoScript in _routeIdsWithMojoScripts.Keys.ToList())
                {
                    // getFrcFromRouteId returns null for an id with no route, so every key must
                    // still belong to a listed route; deleteConfirm removes both together.
                    FreeRouteController route = getFrcFromRouteId(routeIdMojoScript);

                    if (route.routeData.Scripts.Count > 0)
                    {
                        foreach (TMScript routeScript in route.routeData.Scripts)
                        {
                            FileIO.WriteScript(_routeIdsWithMojoScripts[routeIdMojoScript], loc, routeScript.FileName);
                        }
                    }
                    else
                    {
                        // A route that no longer lists any script loses its stored text instead of
                        // having it written.
                        _routeIdsWithMojoScripts.Remove(routeIdMojoScript);
                    }
                }
            }
        }

        /// <summary>
        /// Works only on the first route and throws ArgumentOutOfRangeException when there are no
        /// routes.
        /// </summary>
        public void debugLogNearestPointAndPercentage(Vector3 point)
        {
            _freeRoutes[0].debugLogNearestPointAndPercentage(point);
        }

        /// <summary>
        /// A node is inserted only when no item is selected. The route is switched into edit mode
        /// for the insert and then switched out, even if it was editable before.
        /// </summary>
        public void insertNodeInPoint(FreeRouteController frc, Vector3 clickedPoint)
        {
            bool isItemSelectedNow = _tmEditorSceneService.IsItemSelected();
            
            if (!isItemSelectedNow)
            {
                frc.editionStatus = true;
                frc.insertNodeInPoint(clickedPoint);
                frc.editionStatus = false;
            }                        
        }

        /// <summary>
        /// A message dialog whose confirm action does nothing and whose cancel action closes it.
        /// </summary>
        public void showPopUp(string title, string subtitle)
        {
            _tmRuntimeDialog.ShowDialog(title, subtitle, "", () => { }, _tmRuntimeDialog.Close);
        }

        /// <summary>
        /// Runs when gizmo editing of the selected node ends: node clicks and both input maps are
        /// enabled again.
        /// </summary>
        public void OnResolveGizmo(IInputMapService inputMapService)
        {
            _selectedNode.setNodeUIClickable(true);
            inputMapService.SetKeyboardMapEnabled(true);
            inputMapService.SetMouseMapEnabled(true);

            // Moving either of the first two nodes places the route's character at its start
            // position and rotation again.
            if (_selectedNode.id == 0 || _selectedNode.id == 1)
            {
                this.getSelectedRoute().setCharacterInitPosAndRot();
            }
        }

        /// <summary>
        /// Dims the line instead of hiding it: alpha 1 when enabled, 0.2 when disabled.
        /// Renderer.material gives this renderer its own material instance, so other lines keep
        /// their colour.
        /// </summary>
        public void setRouteLineRendererEnabled(FreeRouteController frc, bool enabled)
        {
            float alpha = enabled ? 1f : 0.2f;
            Color col = _lineRenderers[frc.routeData.id]._unityEngineLineRender.material.color;
            col.a = alpha;
            _lineRenderers[frc.routeData.id]._unityEngineLineRender.material.color = col;
        }

        /// <summary>
        /// Counts routes in the exercise list with this exact name and returns true only for a
        /// count of one; a name no route has gives false, as does a name two routes share.
        /// </summary>
        public bool Unique(string name)
        {
            int counter = 0;
            foreach (FreeRouteController route in trainingManagerGlobalService.Exercise.TrainingManagerExercise.FreeRoutes)
            {
                if (route.routeData.name.Equals(name))
                {
                    counter += 1;
                }
            }

            if (counter == 1) return true;
            else return false;
        }

        /// <summary>
        /// Entries holding an empty string are skipped; any other script that the parse report
        /// finds errors in makes the whole check fail.
        /// </summary>
        public bool IsScriptsCodeOK()
        {
            foreach (var script in _routeIdsWithMojoScripts.Values)
            {
                if ((script != string.Empty) && ParseReporter.Report(script).GetAllErrors().Count > 0 )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Name uniqueness is checked before scripts, so an exercise with both problems returns 14;
        /// 0 means both checks passed.
        /// </summary>
        public int Validate()
        {
            foreach (FreeRouteController route in trainingManagerGlobalService.Exercise.TrainingManagerExercise.FreeRoutes)
            {
                if (!Unique(route.routeData.name))
                {
                    return 14;
                }
            }

            if (!IsScriptsCodeOK())
            {
                return 23;
            }

            return 0;
        }

        /// <summary>
        /// Finds the route id by matching the script text, so when two routes hold the same text,
        /// the first entry in dictionary order wins. First throws when no entry matches.
        /// </summary>
        private string getFirstRouteNameFromScript(string script)
        {
            int routeId = _routeIdsWithMojoScripts.First(route => route.Value == script).Key;
            string routename = _freeRoutes.FirstOrDefault(route => route.routeData.id == routeId).routeData.name;

            if (string.IsNullOrEmpty(routename))
            {
                Debug.LogError(string.Format("Unexpected error, did not find route for script: {0}, and routeId: {1}",script, routeId));
            }

            return routename;
        }

        /// <summary>
        /// Uses the same test as IsScriptsCodeOK and returns the name of the route owning the first
        /// failing script, or an empty string when all scripts parse.
        /// </summary>
        public string FirstWrongItem()
        {
            foreach (var script in _routeIdsWithMojoScripts.Values)
            {
                if ( (script != string.Empty) && ParseReporter.Report(script).GetAllErrors().Count > 0)
                {
                    return getFirstRouteNameFromScript(script);
                }
            }

            return string.Empty;
        }

        public void updateMojoScriptsInManager(FreeRouteController route, string script)
        {
            string methodName = "OnHit";
            // The file name joins base name, route id and method name; with base "R" and route id
            // 5 it is "R_5_OnHit".
            string fileName = string.Format("{0}_{1}_{2}", _settings.routeDefaultSettings.baseName, route.routeData.id, methodName);
            string folder = Path.GetFileName(trainingManagerGlobalService.ExercisePath);
            var scriptObject = new TMScript
            {
                MethodName = methodName,
                FileName = fileName,
                Folder = folder
            };
            route.routeData.Scripts.AddWithCheck(scriptObject);
            // The indexer overwrites any earlier text for this route id, so each route keeps one
            // script text.
            _routeIdsWithMojoScripts[route.routeData.id] = script;
        }

        /// <summary>
        /// An exercise opened in the editor has its free routes drawn, with their characters and
        /// scripts, in place of those of the one open before.
        /// </summary>
        [Inject]
        private void ListenToOpenedExercises()
        {
            trainingManagerGlobalService.OnLoadExerciseTemplateSuccess += TakeOpenedExerciseRoutes;
        }

        /// <summary>
        /// Tears down the scene objects of the routes shown until now, then takes the newly opened
        /// exercise's routes and runs both initialization steps on them.
        /// </summary>
        private void TakeOpenedExerciseRoutes()
        {
            _tmEditorSceneService.HideItemOptionsPanel();
            _freeRoutes.ForEach(route =>
            {
                DestroyImmediate(route._character.gameObject);
                route.routeData.nodes.ForEach(node => DestroyImmediate(node.gameObject));
            });
            _lineRenderers.Values.ToList().ForEach(line => DestroyImmediate(line.gameObject));
            // Cleared because the selected node's GameObject was just destroyed.
            _selectedNode = null;
            _freeRoutes = trainingManagerGlobalService.Exercise.TrainingManagerExercise.FreeRoutes;
            // Initialize must run first because it creates the dictionaries and loads scripts that
            // InitializeInScene's routes then use in the scene.
            Initialize();
            InitializeInScene();
        }
    }
}
