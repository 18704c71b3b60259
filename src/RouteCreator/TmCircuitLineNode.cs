/*
 * Component for one node on a training-manager circuit line. It stores its Settings and exposes
 * them as properties, which the line's serialized node data reads. Its role as first, inner or
 * last node comes from comparing its id with the node count of its line in the circuit-lines
 * manager, and that role chooses its sprites. A click on its button opens an edit panel placed
 * near the mouse and kept on screen. While the manager is creating a line, the last node's Update
 * shows the distance from it to the mouse hit point on the shared distance canvas. Constructor
 * must run before any property is used, because each property reads _settings.
 */
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System;
using TellaDor.Services;
using System.Linq;
using Zenject;
using TrainingTrackScenario.Scripts.AddTrainingTrackItemSystems.Controller.Core;
using TellaDor.SimulatorModes;
using UnityEngine.EventSystems;

namespace RouteCreator
{

    /*
        Description : This script holds the ui components of the new nodes are created on TM circuits lines.
     */
    [System.Serializable]
    public partial class TmCircuitLineNode : MonoBehaviour, INodeType
    {
        /// <summary>
        /// These collaborators are optional injections and stay null when the container has no
        /// binding for them.
        /// </summary>
        [InjectOptional]
        TellaDor.Services.TrainingManager.TrainingManagerEditorCircuitLinesManager _lineManager;
        [InjectOptional]
        ITrainingManagerEditorSceneService _tmEditorSceneService;
        [InjectOptional]
        AddItemController _addItemController;

        [InjectOptional]
        EditCircuitLinesCanvas.EditCircuitLinesCanvasFactory _circuitLineCanvasFactory;

        [InjectOptional]
        TellaDor.SimulatorModes.ISimulatorModes simMode;

        [InjectOptional]
        NodeSprites _injectedSprites;

        //This is needed by Mouse hovering distance completion
        [InjectOptional]
        DistanceToNextNodeCanvas.DistanceToNextNodeCanvasFactory _distanceToNextNodeCanvasFactory;

        [InjectOptional]
        TrainingManager.TMInputToEntitiesManager _tmInputToEntitiesManager;

        /// <summary>
        /// CircuitLineNodeCustomList.Insert subscribes its setDirty to this event.
        /// </summary>
        public event OnNodeToRenderPathEvent onNodeToRendererPathEvent;

        //This holds the UI node gameobject, can be using a button component or a touch component depending on the platform we run the app.
        [SerializeField]
        [Header("Node UI settings")]
        private GameObject _nodeButtonGO;

        //Windows/Linux button selector
        [SerializeField]
        Button _button;

        //Button image
        [SerializeField]
        Image _targetImage;

        //Windows/Linux button selector
        [SerializeField]
        BoxCollider _nodeButtonCollider;

        //Safety margin to put the UI in the middle of the node

        private float securityMargin = 1.1f;

        /// <summary>
        /// Fallback result of nodeHeightCorrect, also drawn by OnDrawGizmos.
        /// </summary>
        private Vector3 _nearestPoint;
        /// <summary>
        /// Filled by the raycast in Update.
        /// </summary>
        private Vector3 mouseWorldPos;
        /// <summary>
        /// Screen position of the mouse at the last accepted click.
        /// </summary>
        public Vector3 pixelCoorsMousePosOnClick;

        /// <summary>
        /// The three arguments reach Constructor in order: position, node id and owning line id.
        /// </summary>
        public class Factory : Factory<Vector3, int, int, TmCircuitLineNode>
        {
        }

        /*
            id              -> Node identifier
            nodepos         -> Node position in xyz coordinate system
            belongingLineId -> Identifier of the line this node belongs to.
         */

        [Zenject.Inject]

        public void Constructor(Vector3 nodePosArg, int nodeId, int belongingLineIdArg)
        {
            // Settings must exist before the property setters below, because each of them writes
            // into it.
            _settings = new Settings();

            nodepos = nodePosArg;
            id = nodeId;
            belongingLineId = belongingLineIdArg;
            // New nodes start on the line renderer path.
            isPartOfLineRenderPath = true;
        }

        /// <summary>
        /// These properties forward to _settings, so writes here change the same object that
        /// settingsList returns for this node.
        /// </summary>
        public int id { get { return _settings.id; } set { _settings.id = value; } }

        public Vector3 nodepos { get { return _settings.nodepos; } set { _settings.nodepos = value; } }

        public int belongingLineId { get { return _settings.belongingLineId; } set { _settings.belongingLineId = value; } }

        public bool isPartOfLineRenderPath { get { return _settings.isPartOfLineRenderPath; } set { _settings.isPartOfLineRenderPath = value; } }

        /// <summary>
        /// Assigning a new Settings object replaces what every forwarding property reads.
        /// </summary>
        public Settings settings { get { return _settings; } set { _settings = value; } }

        public Settings _settings;

        public void OnButtonClick()
        {
            // The panel opens only when no item is selected, the manager is not creating a line,
            // and the owning line is closed.
            if( 
                !_tmEditorSceneService.IsItemSelected() &&
                !_lineManager._underInitCreationLine &&
                belongingLine()._isClosed)
            {
                if (ObjectUtil.IsNotNull(_tmEditorSceneService.ItemOptionsPanel))
                    _tmEditorSceneService.HideItemOptionsPanel();
                _addItemController.EnablePanelRecursively(false);
                // Records this node as the manager's selected node before its line is looked up
                // from that selection.
                _lineManager._selectedNode = this;
                _lineManager.getLineFromSelectedNodeTransform().editionStatus = true;

                var editCircuitLineCanvas = _circuitLineCanvasFactory.Create();

                var panelRectTrans = editCircuitLineCanvas.gameObject.transform.GetComponentInChildren<PanelController>().GetPanelTransform();
                var panelRect = (panelRectTrans as RectTransform).rect;
                var panelVerticalLayoutPath = editCircuitLineCanvas.gameObject.transform.GetComponentInChildren<TrainingManager.CircuitLinePanelController>();
                var panelRectVertLayout = panelVerticalLayoutPath.verticalLayoutRextTransf.rect;

                //Calculate the width of the panel
                var panelWidth = panelRect.width;

                //Depending on if it's the ffirst of the last node then the panel needs to be cut to the buttons, otherwise just the vertical layout group is modified
                var shouldBeCut = isTheFirst() ||  isTheLast();

                var dynamicButtonsHeight = 0f;

                //Calculate the size of the buttons
                if (!shouldBeCut)
                {
                    // Only inner nodes subtract their dynamic buttons from the height.
                    panelVerticalLayoutPath.dynamicButtons.ForEach(button =>
                    {
                        dynamicButtonsHeight += button.GetComponent<RectTransform>().rect.height;
                    });
                    
                }
                
                // Example: a panel of 200, a layout of 120 and two buttons of 30 give 260 for an
                // inner node and 320 for the first or last node.
                var panelHeight = panelRect.height + panelRectVertLayout.height - dynamicButtonsHeight;

                //Calculate the correct position of the panel
                var panelPos = CalculatePanelPosition(panelRectTrans, panelWidth, panelHeight);

                //Change the position of the panel.
                panelRectTrans.position = panelPos;

                //to calculate the distance when the pointer is moved.
                pixelCoorsMousePosOnClick = Input.mousePosition;
            }
        }

        /// <summary>
        /// Starts at the mouse's pixel position and adds the correction only for the first node.
        /// The panel then flips left by its width if its right edge would pass the screen, and
        /// flips up by its height if its bottom would go below zero.
        /// </summary>
        private Vector3 CalculatePanelPosition(Transform panelTransform, float panelWidth, float panelHeight, float upCorrect = 0, float leftCorrect = 0)
        {
            var correction = new Vector3(leftCorrect, upCorrect, 0);
            //Calculate the correct position of the panel
            Vector3 panelPos = isTheFirst() ? Input.mousePosition + correction : Input.mousePosition;

            var panelRect = (panelTransform as RectTransform).rect;


            // Example: with a screen 1920 wide, the mouse at x 1800 and a width of 300, 2100 is
            // past the edge, so x becomes 1500.
            if (panelPos.x + panelWidth > Screen.width)
            {
                panelPos.x -= panelWidth;
            }

            // Example: with the mouse at y 100 and a height of 260, the bottom would be at -160,
            // so y becomes 360.
            if (panelPos.y - panelHeight < 0)
            {
                panelPos.y += panelHeight;
            }

            return panelPos;
        }

        /// <summary>
        /// The distance canvas is kept on the manager, not on the node. The setter stores the
        /// GameObject there and the getter reads the component back from it.
        /// </summary>
        DistanceToNextNodeCanvas distanceToNextNodeCanvasPrefab { set { _lineManager._distanceToNextNodeCanvasPrefab= value.gameObject; }  get { return _lineManager._distanceToNextNodeCanvasPrefab.GetComponent<DistanceToNextNodeCanvas>(); } }

        public void distancePanelIntantiate()
        {
            // Asks the manager to destroy the previous distance canvas before a new one is
            // created.
            _lineManager.destroyDistanceToNextNodeCanvas();
            distanceToNextNodeCanvasPrefab = _distanceToNextNodeCanvasFactory.Create();


            var distanceToPanel = distanceToNextNodeCanvasPrefab.GetComponentInChildren<PanelController>().GetPanelTransform();
            var distancePanelRect = (distanceToPanel as RectTransform).rect;

            var panelWidth = distancePanelRect.width;
            var panelHeight = distancePanelRect.height;

            var customHeightspace = _addItemController.GetPanelRectTransform().rect.height;

            // For the first node this correction cancels the mouse x, so the panel's x becomes the
            // add-item panel's anchored x before any flip. Its height becomes the upward
            // correction.
            var leftCorrect = _addItemController.GetPanelRectTransform().anchoredPosition.x - Input.mousePosition.x;

            //Calculate the correct position of the panel
            var panelPos = CalculatePanelPosition(distanceToPanel, panelWidth, panelHeight, customHeightspace, leftCorrect);

            //Change the position of the panel.
            distanceToPanel.position = panelPos;
        }

        public CircuitLineController belongingLine()
        {
            // Outside training-manager mode there is no owning line, and this returns null.
            if (simMode.IsTrainingManagerMode())
            {
                return _lineManager.getLineFromLineId(belongingLineId);
            }
            else
                return null;
        }



        public bool isInnerNode()
        {
            var belongingLineNodes = _lineManager.getLineFromLineId(belongingLineId).lineData.nodes.Count();

            // Treats id as the node's position in its line. For example, with 5 nodes only ids 1
            // to 3 are inner.
            return id == 0 || id == belongingLineNodes - 1 ? false : true;
        }

        public bool isTheFirst()
        {
            return id == 0;
        }

        public bool isTheLast()
        {
            var result = _lineManager.getLineFromLineId(belongingLineId);
            //Condition for when we delete all nodes in a line after added some
            return ( result.lineData.nodes.Count() > 0 ) ? id == result.lineData.nodes.Count() - 1 : true;
        }

        public void setNodeSprites()
        {
            // Inner nodes use the middle sprites, and otherwise the first node uses the initial
            // set and any other node the final set. In a one-node line, id 0 is not inner, so it
            // gets the initial sprites.
            _targetImage.sprite = isInnerNode() ?
                                        _injectedSprites.middleNormal :
                                        isTheFirst() ? _injectedSprites.initialNormal : _injectedSprites.finalNormal;

            SpriteState spsta = new SpriteState()
            {
                highlightedSprite = isInnerNode() ?
                                            _injectedSprites.middleHover
                                            : isTheFirst() ? _injectedSprites.initialHover : _injectedSprites.finalHover,
                pressedSprite = isInnerNode() ?
                                            _injectedSprites.middlePressed :
                                            isTheFirst() ? _injectedSprites.initialPressed : _injectedSprites.finalPressed
            };

            _button.spriteState = spsta;
        }

        public void moveUp()
        {
            // Copies the current transform position into the settings, then lifts the button 1.1
            // units above it.
            nodepos = transform.position;
            _nodeButtonGO.transform.position = nodepos + Vector3.up * securityMargin;
        }

        private void nodeHeightCorrect()
        {
            // Without a floor path the node stays where it is.
            if (ObjectUtil.IsNotNull(belongingLine()._floorPath))
            {
                var pathPointList = iTween.getPathPoints(belongingLine()._floorPath).ToList();
                // Looks for the first path point within 0.001 of the node in X and Z.
                int pathPointIndex = pathPointList.IndexOf(pathPointList.Find(point => iTween.nearlyEqualPointsXZ(point, transform.position, .001f)));

                Vector3 pathPoint;
                if (pathPointIndex != -1)
                {
                    pathPoint = pathPointList.ElementAt(pathPointIndex);
                }

                else
                {
                    Debug.LogError(string.Format("Point {0} not found", this.transform.position));
                    _nearestPoint = Vector3.zero;
                    // Fallback: a linear scan for the path point nearest in 3D distance, starting
                    // from a limit of 1000000. If no point is closer than that, the node goes to
                    // the zero vector.
                    _distance = 1000000f;
                    foreach (Vector3 vector3 in pathPointList)
                    {
                        if (Vector3.Distance(vector3, transform.position) < _distance)
                        {
                            _distance = Vector3.Distance(vector3, transform.position);
                            _nearestPoint = vector3;
                        }
                    }
                    pathPoint = _nearestPoint;
                    Debug.LogError(string.Format("nearest point: {0}", _nearestPoint));
                }

                // Snaps the node onto the chosen point and stores that point as its position.
                transform.position = pathPoint;
                nodepos = transform.position;
            }
        }

        /// <summary>
        /// Running minimum for the nearest-point scan in nodeHeightCorrect.
        /// </summary>
        float _distance;

        /// <summary>
        /// Shows the last fallback nearest point as a red sphere in the editor view.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(_nearestPoint, 0.5f);
        }

        public void setNodeUITransform()
        {
            // The button is placed from the position before the snap; nodeHeightCorrect then moves
            // the node itself.
            moveUp();
            nodeHeightCorrect();
        }

        public void setNodeUIClickable(bool value)
        {
                _nodeButtonCollider.enabled = value;
        }

        private bool mouseInScreen
        {
            // Strict comparisons, so a mouse exactly on a screen edge counts as outside.
            get { return Input.mousePosition.x < Screen.width && Input.mousePosition.x > 0 && Input.mousePosition.y < Screen.height && Input.mousePosition.y > 0; }
        }

        float _distanceToNextNode;

        /// <summary>
        /// Kept between frames, so when it is not reassigned the previous text is shown again.
        /// </summary>
        string _distanceDisplayText;

        /// <summary>
        /// Explicit interface member that lets the node list read this component's transform
        /// through INodeType.
        /// </summary>
        Transform INodeType.transform => transform;

        private void Update()
        {
            // Only the last node of a line that is being created shows the distance, and only
            // while the mouse is on screen.
            if (mouseInScreen && isTheLast() && _lineManager._underInitCreationLine)
            {
                // The raycast writes its hit point into mouseWorldPos through the ref argument.
                if (_tmInputToEntitiesManager.RaycastFromMousePosition(ref mouseWorldPos))
                {
                    _distanceToNextNode = Vector3.Distance(nodepos, mouseWorldPos);

                    // Looks for the current culture's decimal separator. When there is none the index is
                    // -1, so the length check always passes and the Substring keeps the first two
                    // characters.
                    var decimalPointIndex = _distanceToNextNode.ToString().IndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);

                    // Keeps two digits after the separator; for example, "12.3456" has the
                    // separator at index 2, so the text becomes "12.34 m". A shorter string such
                    // as "12.3" leaves the previous text in place.
                    if (_distanceToNextNode.ToString().Length > decimalPointIndex + 3)
                        _distanceDisplayText = _distanceToNextNode.ToString().Substring(0, decimalPointIndex + 3) + " m";
                }
                else
                    _distanceDisplayText = "Out of range";

                // Writes the text to the canvas stored on the manager, which is fetched again on
                // every frame.
                distanceToNextNodeCanvasPrefab._distanceTextField.text = _distanceDisplayText;
            }
        }
    }
}
