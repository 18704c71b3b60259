/*
 * Keeps the editor's circuit lines (routes) in step with the open exercise. Construct takes the
 * line list from the exercise, and Initialize injects and initializes each line and resets the
 * renderer dictionary. InitializeInScene then rebuilds each line's nodes from its serialized
 * settings and applies its colour. At most one line is meant to be in edit mode at a time, and new
 * nodes and the node-count check depend on it. Update commits a dragged node on mouse release and
 * refreshes line renderers once the camera stops. The route setters address a node by the id
 * parsed from the selected node's GameObject name. Loading another exercise template tears
 * everything down and reruns both initialization steps.
 */
using Leap.Unity;
using RouteCreator;
using TellaDor.TrainingManager;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using static RouteCreator.CircuitLineController;

namespace TellaDor.Services.TrainingManager
{
    public partial class TrainingManagerEditorCircuitLinesManager : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// Supplies the exercise whose CircuitLines become _lines, both in Construct and on every
        /// template load, and raises the template-loaded event.
        /// </summary>
        [InjectOptional]
        private readonly TrainingManagerEditorGlobalService trainingManagerGlobalService;

        /// <summary>
        /// Queried before inserting a node into a line, and asked to hide the item options panel
        /// when another exercise opens.
        /// </summary>
        [InjectOptional]
        private readonly ITrainingManagerEditorSceneService _tmEditorSceneService;
        /// <summary>
        /// Shows the dialog built by showPopUp.
        /// </summary>
        [InjectOptional]
        private TMRuntimeDialog _tmRuntimeDialog;
        [InjectOptional]
        private IOrchestrator _orchestrator;

        /// <summary>
        /// Supplies the title and subtitle of the popup that refuses to leave node creation.
        /// </summary>
        [InjectOptional]
        private ILocalizationService _localizationService;

        /// <summary>
        /// InitializeInScene takes _cam from this service's main camera transform.
        /// </summary>
        [InjectOptional]
        private IAWSCameraService _logicCamera;

        #region publics
        /// <summary>
        /// Null means no selection; Update tracks this node's movement, and the line and node ids
        /// are parsed from its GameObject name.
        /// </summary>
        [HideInInspector]
        public TmCircuitLineNode _selectedNode;

        public List<CircuitLineController> _lines;

        /// <summary>
        /// While true, Update does not commit a dragged node's position. It is set by
        /// createCircuitLine and by both callbacks of showPopUp.
        /// </summary>
        [HideInInspector]
        public bool _underInitCreationLine = false;
        /// <summary>
        /// Bitmask of the ground, sand terrain and ground terrain layers, built in Initialize.
        /// </summary>
        [HideInInspector]
        public int groundLayerMask;

        public DiContainer _container;
        /// <summary>
        /// Filled in InitializeInScene; Update compares its position frame to frame to detect when
        /// the camera stops.
        /// </summary>
        [HideInInspector]
        public Camera _cam;

        /// <summary>
        /// The setter goes through conditionalCreateNodeOnClickSet, so a request to turn it off can
        /// be refused and leave it true.
        /// </summary>
        public bool createCircuitLineNodeOnclick
        {
            get => _createCircuitLineNodeOnclick;
            set => conditionalCreateNodeOnClickSet(value);
        }
        #endregion

        #region privates
        /// <summary>
        /// Set once the selected node's transform differs from its stored nodepos; cleared after
        /// the move is committed on mouse release.
        /// </summary>
        bool _selectedNodeMoving = false;
        /// <summary>
        /// True if the camera moved between the previous two Update calls; together with _lasCamPos
        /// it detects the first still frame.
        /// </summary>
        bool _isCameraMoving = false;
        Vector3 _lasCamPos;
        CircuitLineController.LineControllerFactory _circuitLineFactory;
        bool _createCircuitLineNodeOnclick = false;
        #endregion

        #region UI
        public GameObject _distanceToNextNodeCanvasPrefab;

        #endregion
        /// <summary>
        /// Setting true just stores the flag. Setting false is refused when exactly one line is
        /// under edit and it has fewer than two nodes: a popup is shown and the flag goes back to
        /// true. For example, a line with one node keeps node creation on, while a line with three
        /// nodes leaves edit mode.
        /// </summary>
        private void conditionalCreateNodeOnClickSet(bool value)
        {
            _createCircuitLineNodeOnclick = value;
            if (!_createCircuitLineNodeOnclick)
            {
                var lineUnderEdition = getUnderEditModeLine();

                if (lineUnderEdition != null && lineUnderEdition.lineData.nodes.nodeCount < 2)
                {
                    var popUpTitle = _localizationService.Get("hud_not_available_title");
                    var popUpSubtitle = _localizationService.Get("locution_1931");

                    showPopUp(popUpTitle, popUpSubtitle);
                    _createCircuitLineNodeOnclick = true;
                    return;
                }

                _createCircuitLineNodeOnclick = false;
                if (lineUnderEdition != null)
                {
                    lineUnderEdition.editionStatus = false;
                }
            }
        }

        /// <summary>
        /// Zenject calls this during injection. It needs trainingManagerGlobalService to already
        /// hold an exercise, because the line list is read from it here.
        /// </summary>
        [Inject]
        private void Construct(DiContainer container, CircuitLineController.LineControllerFactory circuitLineFactory)
        {
            _container = container;
            _circuitLineFactory = circuitLineFactory;

            _lines = trainingManagerGlobalService.Exercise.TrainingManagerExercise.CircuitLines;
        }

        /// <summary>
        /// Reset to a new empty dictionary by every Initialize call.
        /// </summary>
        [HideInInspector]
        public Dictionary<int, string> routeIdsWithMojoScripts;
        /// <summary>
        /// Keyed by lineData.id. deleteCircuitLine and the colour, width and alpha setters use the
        /// indexer, so a line with no entry makes them throw KeyNotFoundException.
        /// </summary>
        [SerializeField]
        public Dictionary<int, CircuitLineRenderer> _lineRenderers;

        /// <summary>
        /// Runs through IInitializable and again from TakeOpenedExerciseLines. Replacing both
        /// dictionaries drops every renderer registered before the call.
        /// </summary>
        public void Initialize()
        {
            var groundMask = 1 << LayerMask.NameToLayer(TellaDorPhysicsConstants.ePhysicsMaterialLayers.P_Ground.ToString());
            var sandTerrainMask = 1 << LayerMask.NameToLayer(TellaDorPhysicsConstants.ePhysicsMaterialLayers.P_SandTerrain.ToString());
            var groundTerrainMask = 1 << LayerMask.NameToLayer(TellaDorPhysicsConstants.ePhysicsMaterialLayers.P_GroundTerrain.ToString());
            // Example: with ground on layer 8 the mask is 1 << 8 = 256. The result covers ground,
            // sand terrain and ground terrain.
            groundLayerMask = groundMask | sandTerrainMask | groundTerrainMask;
            // Each line gets its dependencies from the container before its own Initialize runs.
            for (int i = 0; i < _lines.Count; i++)
            {
                _container.Inject(_lines[i]);
                _lines[i].Initialize();
            }

            routeIdsWithMojoScripts = new Dictionary<int, string>();
            _lineRenderers = new Dictionary<int, CircuitLineRenderer>();
        }

        /// <summary>
        /// Unity editor callback. Lines with fewer than two nodes have no segment to draw, so they
        /// are skipped.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (_lines == null || _lines.Count == 0)
                return;


            _lines.ForEach(line =>
            {
                if (line.lineData.nodes.nodeCount >= 2)
                    line.OnDrawGizmos();
            });
        }


        /// <summary>
        /// Setting _underInitCreationLine first keeps Update from committing node moves while the
        /// new line is built. The first-node calls assume the factory-created line already holds a
        /// node at index 0.
        /// </summary>
        public void createCircuitLine(Vector3 initPos)
        {
            _underInitCreationLine = true;
            var circuitLine = _circuitLineFactory.Create(initPos);
            circuitLine.InitCreatedFromFactoryCircuitLine(initPos);
            _lines.Add(circuitLine);

            circuitLine.lineData.nodes[0].setNodeSprites();
            circuitLine.lineData.nodes[0].moveUp();

        }

        /// <summary>
        /// Reads the last character of each line name as a digit and returns the smallest
        /// non-negative integer not taken. Names ending 0, 1 and 3 give 2, and no lines give 0.
        /// Only the final character is parsed, so a name ending in 12 counts as 2, and a non-digit
        /// last character makes int.Parse throw.
        /// </summary>
        public int getAvailableRouteNameId()
        {
            List<int> notVailbaleIds = new List<int>();
            _lines.ForEach(route =>
            {
                var routeId = int.Parse(route.lineData.name.Substring(route.lineData.name.Length - 1));
                notVailbaleIds.Add(routeId);
            });

            var result = -1;
            do
            {
                result++;
            }
            while (notVailbaleIds.Contains(result));
            return result;
        }

        /// <summary>
        /// Destroys every node object, removes the line from the list, then destroys and
        /// unregisters its renderer. Destroy here resolves to this class's null-guarded overload,
        /// which calls DestroyImmediate.
        /// </summary>
        public void deleteCircuitLine(CircuitLineController line)
        {
            line.lineData.nodes.ForEach((node) =>
            {
                DestroyImmediate(node.gameObject);
            });
            _lines.Remove(line);
            Destroy(_lineRenderers[line.lineData.id].gameObject);
            _lineRenderers.Remove(line.lineData.id);
        }

        /// <summary>
        /// Only acts when at most one route is already under edit; the requested line is set to
        /// the given status.
        /// </summary>
        public void setRouteEditMode(CircuitLineController line, bool status)
        {
            // If more than one route is already in edit mode, nothing changes and only an error is
            // logged.
            var routesUnderEdition = _lines.Count(route => route.editionStatus);
            if (routesUnderEdition > 1)
            {
                Debug.LogError("Only one route can be edited at a time");
            }
            else
            {
                var current = _lines.Find(found => found.editionStatus);
                // Turning a line on switches off the other edited line. For example, with A under
                // edit, a request to set B to true leaves A false and B true.
                if (status && current != null && current != line)
                {
                    current.editionStatus = false;
                }
                line.editionStatus = status;
            }

        }

        /// <summary>
        /// Nodes are only added to a line in edit mode. Once the line has two or more nodes, the
        /// newest node also gets its UI transform; a lone first node does not.
        /// </summary>
        public void createCircuitLineNode(CircuitLineController line, Vector3 pos)
        {
            if (line.editionStatus)
            {
                line.createCircuitLineNode(pos);
                if (line.lineData.nodes.nodeCount > 1)
                {
                    line.lineData.nodes[line.lineData.nodes.Count() - 1].setNodeUITransform();
                }
            }
            else
            {
                Debug.LogError("Route is not in edition mode");
            }
        }

        /// <summary>
        /// Relies on the selected node's name resolving to a line in _lines; otherwise
        /// getSelectedLine returns null.
        /// </summary>
        public void allSelectedRouteNodesPartOfRenderPath()
        {
            foreach (var node in getSelectedLine().lineData.nodes)
            {
                node.isPartOfLineRenderPath = true;
            }
        }

        public void allNodesPartOfRenderPath(CircuitLineController line)
        {
            foreach (var node in line.lineData.nodes)
            {
                node.isPartOfLineRenderPath = true;
            }
        }

        /// <summary>
        /// On left-button release after a drag, and not during line creation, the node's position
        /// is stored. Every node of its line then joins the render path, the node list is marked
        /// dirty, the line is closed again and the node becomes clickable.
        /// </summary>
        public void Update()
        {
            if (ObjectUtil.IsNotNull(_selectedNode))
            {
                if (_selectedNode.gameObject.transform.position != _selectedNode.nodepos)
                {
                    _selectedNodeMoving = true;
                }

                if (_selectedNodeMoving && Input.GetMouseButtonUp(0) && !_underInitCreationLine)
                {
                    _selectedNode.nodepos = _selectedNode.transform.position;
                    if (!_selectedNode.isPartOfLineRenderPath)
                    {
                        _selectedNode.isPartOfLineRenderPath = true;
                    }
                    allSelectedRouteNodesPartOfRenderPath();

                    getSelectedLine().lineData.nodes.setDirty();
                    getSelectedLine().OnLineClosed();
                    _selectedNodeMoving = false;

                    _selectedNode.setNodeUIClickable(true);
                }
            }

            // Renderers refresh only on the first still frame after movement. If the camera goes
            // A→B in one frame, the next frame at B sees moving=true and an equal position and
            // refreshes, then moving becomes false and later frames do nothing.
            if (ObjectUtil.IsNotNull(_cam))
            {
                if (_isCameraMoving && _lasCamPos == _cam.transform.position)
                {
                    _lines.ForEach(route =>
                    {
                        if (ObjectUtil.IsNotNull(route._floorPath))
                        {
                            route.lineRendererTMModeSet();
                        }
                    });
                }

                _isCameraMoving = _lasCamPos != _cam.transform.position;
                _lasCamPos = _cam.transform.position;
            }
        }

        /// <summary>
        /// Needs the camera service's main camera to exist, and needs a _lineRenderers entry for
        /// each line id, because setLineRendererColor indexes it.
        /// </summary>
        public void InitializeInScene()
        {
            _cam = _logicCamera.MainCamera.GetComponentInChildren<Camera>();
            for (int i = 0; i < _lines.Count; i++)
            {
                // Edit mode is switched on only while the nodes are rebuilt from their serialized
                // settings, and is switched off again before the colour is applied.
                _lines[i].editionStatus = true;

                foreach (var node in _lines[i].lineData.nodeSettingsSerializable)
                {
                    _lines[i].initializeFreeRouteNode(node.nodepos, node.id, node.belongingLineId, node);
                }

                // If any serialized node was outside the render path, all nodes are put into it
                // and the list is marked dirty.
                bool shouldSetAllSelectedToLineRendererPath = _lines[i].lineData.nodeSettingsSerializable.Any(node => !node.isPartOfLineRenderPath);
                if (shouldSetAllSelectedToLineRendererPath)
                {
                    allNodesPartOfRenderPath(_lines[i]);
                    _lines[i].lineData.nodes.setDirty();
                }
                _lines[i]._isRouteSetFromSerialized = !shouldSetAllSelectedToLineRendererPath;

                _lines[i].editionStatus = false;
                _lines[i]._isRouteSetFromSerialized = false;
                setLineRendererColor(_lines[i], _lines[i].lineData.lineColor);
            }
        }

        /// <summary>
        /// Inner means neither the first nor the last node. With four nodes, id 2 is inner, while
        /// ids 0 and 3 are not.
        /// </summary>
        public bool isSelectedNodeInner()
        {
            int totalNodes = getSelectedLine().lineData.nodes.nodeCount;
            int id = getNodeIdFromSelectedNode();
            return (id != (totalNodes - 1)) && (id != 0);
        }

        public bool isSelectedNodeTheFirst()
        {
            return (getNodeIdFromSelectedNode() == 0);
        }

        /// <summary>
        /// Returns a line only when exactly one is in edit mode; with none or several it returns
        /// null.
        /// </summary>
        public CircuitLineController getUnderEditModeLine()
        {
            var lineUnderEdition = _lines.Where((route) => route.editionStatus);

            if (lineUnderEdition.Count() != 1)
            {
                return null;
            }
            else
            {
                return _lines.Find(found => found.editionStatus);
            }


        }

        /// <summary>
        /// Returns the first line with that id, or null.
        /// </summary>
        public CircuitLineController getLineFromLineId(int routeId)
        {
            return _lines.Find(found => found.lineData.id == routeId);
        }

        public CircuitLineController getSelectedLine()
        {
            return getLineFromSelectedNodeTransform();
        }

        public int getLineIdFromSelectedNode()
        {
            if (_selectedNode == null)
            {
                Debug.LogError("No node selected");
                return -1;
            }
            var splittedName = _selectedNode.gameObject.name.Split('_');
            return int.Parse(splittedName[splittedName.Length - 1]);
        }

        /// <summary>
        /// Takes the second '_'-separated segment as the node id, so X_3_7 gives node 3; a name
        /// without '_' throws IndexOutOfRangeException.
        /// </summary>
        public int getNodeIdFromSelectedNode()
        {
            if (_selectedNode == null)
            {
                Debug.LogError("No node selected");
                return -1;
            }

            return int.Parse(_selectedNode.gameObject.name.Split('_')[1]);
        }

        public CircuitLineController getLineFromSelectedNodeTransform()
        {
            // The id is parsed again for each line checked. With no selection it logs an error and
            // compares against -1.
            CircuitLineController line = _lines.Find(found => found.lineData.id == getLineIdFromSelectedNode());
            return line;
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
        /// This setter and the ones below it that call getNodeIdFromSelectedNode apply to the
        /// selected node only. setInitialSpeed and setLoop write route-wide values to routeData
        /// instead.
        /// </summary>
        public void setLights(FreeRouteController frc, bool value)
        {
            var frId = getNodeIdFromSelectedNode();
            frc.setLights(frId, value);
        }

        public void setBackwards(FreeRouteController frc, bool value)
        {
            var frId = getNodeIdFromSelectedNode();
            frc.setBackwards(frId, value);
        }

        public void setForceSpeedBool(FreeRouteController frc, bool value)
        {
            var frId = getNodeIdFromSelectedNode();
            frc.setForceSpeedBool(frId, value);
        }
        public void setForcedSpeed(FreeRouteController frc, float speed)
        {
            var frId = getNodeIdFromSelectedNode();
            frc.setForcedSpeed(frId, speed);
        }
        public void setInitialSpeed(FreeRouteController frc, float speed)
        {
            frc.routeData.initialSpeed = speed;
        }

        public void setMaxSpeed(FreeRouteController frc, float speed)
        {
            var frId = getNodeIdFromSelectedNode();
            frc.setMaxSpeed(frId, speed);
        }

        public void setAcceleration(FreeRouteController frc, float accel)
        {
            var frId = getNodeIdFromSelectedNode();
            frc.setAcceleration(frId, accel);
        }

        public void setBrakeIntensity(FreeRouteController frc, float brake)
        {
            var frId = getNodeIdFromSelectedNode();
            frc.setBrakeIntensity(frId, brake);
        }

        public void setLoop(FreeRouteController frc, bool value)
        {
            frc.routeData.loop = value;
        }

        public void setPassive(FreeRouteController frc, bool value)
        {
            var frId = getNodeIdFromSelectedNode();
            frc.setPassive(frId, value);
        }

        /// <summary>
        /// Null-guarded DestroyImmediate. For a GameObject argument, this class's method wins over
        /// the inherited static Object.Destroy, so calls here destroy immediately.
        /// </summary>
        public void Destroy(GameObject go)
        {
            if (go != null)
                DestroyImmediate(go);
        }

        /// <summary>
        /// Uses only the first line, and throws ArgumentOutOfRangeException when there are none.
        /// </summary>
        public void debugLogNearestPointAndPercentage(Vector3 point)
        {
            _lines[0].debugLogNearestPointAndPercentage(point);
        }

        /// <summary>
        /// Does nothing while a scene item is selected. Edit mode is on only around the insertion,
        /// so the line always ends out of edit mode.
        /// </summary>
        public void insertNodeInPoint(CircuitLineController line, Vector3 clickedPoint)
        {
            if (!_tmEditorSceneService.IsItemSelected())
            {
                line.editionStatus = true;
                line.insertNodeInPoint(clickedPoint);
                line.editionStatus = false;
            }
        }

        /// <summary>
        /// Both dialog callbacks set _underInitCreationLine, so either outcome blocks node-move
        /// commits in Update.
        /// </summary>
        public void showPopUp(string title, string subtitle)
        {
            _tmRuntimeDialog.ShowDialog(title, subtitle, "", (() =>
            {
                _underInitCreationLine = true;
            }), (() =>
            {
                _underInitCreationLine = true;
            }));
        }

        /// <summary>
        /// Requires a selected node. It makes that node's UI clickable again and re-enables
        /// keyboard and mouse input.
        /// </summary>
        public void OnResolveGizmo(IInputMapService inputMapService)
        {
            _selectedNode.setNodeUIClickable(true);
            inputMapService.SetKeyboardMapEnabled(true);
            inputMapService.SetMouseMapEnabled(true);
        }

        /// <summary>
        /// Writing the colour to lineData as well as to the material keeps the stored line data in
        /// step with what is drawn.
        /// </summary>
        public void setLineRendererColor(CircuitLineController line, Color color)
        {
            _lineRenderers[line.lineData.id]._unityEngineLineRender.material.color = color;
            line.lineData.lineColor = color;
        }

        /// <summary>
        /// The same width at both ends gives a constant-width line, and it is stored in lineData.
        /// </summary>
        public void setLineWidth(CircuitLineController clc, float width)
        {
            _lineRenderers[clc.lineData.id]._unityEngineLineRender.startWidth = width;
            _lineRenderers[clc.lineData.id]._unityEngineLineRender.endWidth = width;
            clc.lineData.lineWidth = width;
        }

        /// <summary>
        /// Only alpha changes. Red (1,0,0,1) with alpha 0.5 becomes (1,0,0,0.5) on both the
        /// material and lineData.
        /// </summary>
        public void setLineAlpha(CircuitLineController clc, float alpha)
        {
            Color color = _lineRenderers[clc.lineData.id]._unityEngineLineRender.material.color;
            color.a = alpha;
            _lineRenderers[clc.lineData.id]._unityEngineLineRender.material.color = color;
            clc.lineData.lineColor = color;
        }

        /// <summary>
        /// Clearing the field after destroying the object makes a second call do nothing.
        /// </summary>
        public void destroyDistanceToNextNodeCanvas()
        {
            if (ObjectUtil.IsNotNull(_distanceToNextNodeCanvasPrefab))
            {
                DestroyImmediate(_distanceToNextNodeCanvasPrefab);
                _distanceToNextNodeCanvasPrefab = null;
            }

        }

        /// <summary>
        /// An exercise opened in the editor has its lines drawn in place of those of the one open
        /// before.
        /// </summary>
        [Inject]
        private void ListenToOpenedExercises()
        {
            // Zenject runs every [Inject] method during injection, so the handler is attached as
            // soon as this component is injected.
            trainingManagerGlobalService.OnLoadExerciseTemplateSuccess += TakeOpenedExerciseLines;
        }

        /// <summary>
        /// Destroys the old lines' node objects and all renderer objects before swapping in the new
        /// exercise's lines. _selectedNode is cleared because that node was among those destroyed.
        /// Initialize must run before InitializeInScene, since it recreates the dictionaries and
        /// injects the new lines.
        /// </summary>
        private void TakeOpenedExerciseLines()
        {
            _tmEditorSceneService.HideItemOptionsPanel();
            destroyDistanceToNextNodeCanvas();
            _lines.ForEach(line => line.lineData.nodes.ForEach(node => DestroyImmediate(node.gameObject)));
            _lineRenderers.Values.ToList().ForEach(line => DestroyImmediate(line.gameObject));
            _selectedNode = null;
            _lines = trainingManagerGlobalService.Exercise.TrainingManagerExercise.CircuitLines;
            Initialize();
            InitializeInScene();
        }
    }
}
