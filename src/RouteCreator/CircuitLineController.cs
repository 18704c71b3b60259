using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TellaDor.SimulatorModes;
using TmPath;
using UnityEngine;
using Zenject;

namespace RouteCreator
{

    public partial class CircuitLineController : IXmlSerializable
    {

        // ———————————————— FIELDS ————————————————

        [InjectOptional] TrainingManagerEditorCircuitLinesManager _lineManager; // this is the tm route manager where all data related to routes will be stored

        [InjectOptional] CircuitLineRenderer.CircuitLineRendererFactory _lineRenderFactory;

        [InjectOptional] protected ITrainingManagerEditorSceneService _tmSceneService;

        [Inject] CircuitLinesInstaller.CircuitLineSettings _settings;

        [Inject] public IGameObjectCreationService _goCreationService;

        [Inject] ISimulatorModes simMode;

        TmCircuitLine _lineData; // these are serialized (or will be?) and are instantianted from the _lineManager

        public FreeRouteCharacter _character;

        float pathPosition;
        RaycastHit hit;
        RaycastHit hit2;
        float pathLength;
        float pathStraightRouteLenght;
        float rayLength = 32f; // default value for editor time raycast detection. This value is later updated after generaring the floorPath
        float lookAheadAmount = 0.02f;
        
        bool _nodesInserted;
        float _deltaPath;
        bool _editionStatus;

        float[] _routePartialPaths;
        float[] _routePartialPercents;

        int _groundLayerMask;

        public bool _isClosed;
        public float _rayCastMaxLenght;
        public bool _isRouteSetFromSerialized; // this variable is used primarily during the game mode, for when we deserialize a CircuitLine.

        Mesh _mesh;

        public Vector3[] _floorPath;

        [Inject] TmCircuitLineNode.Factory _nodeFactory;

        public class LineControllerFactory : Factory<Vector3, CircuitLineController>
        {
        }

        // ———————————————— PROPERTIES ————————————————

        // the node data is serialized and instantiated by the RouteManager.

        public TmCircuitLine lineData {
            get
            {
                return _lineData;
            }

            set
            {
                _lineData = value;
            }
        }

        public bool editionStatus
        {
            get
            {
                return _editionStatus;
            }

            set
            {
                // Every assignment of false triggers OnLineClosed, even when editing was already
                // off.
                _editionStatus = value;
                if (!_editionStatus)
                {
                    OnLineClosed();
                }
            }
        }

        public int _currentNode {
             get;
             private set;
        }

        // ———————————————— LINE UPDATE / RENDERING BEHAVIOR ————————————————

        private void setFloorPath()
        {
            var realPathPoints = iTween.getPathPoints(lineData.lineRendererPath);
            var distances = new List<float>();
            var raycastHitPoints = new List<Vector3>();
            int deltaRayLength = 1;
            RaycastHit hit;
            Vector3 rayCastHitPoint = Vector3.zero;
            rayLength = 32f; // default raycast length
            // Disabled terrain colliders are switched on for the raycasts, and each one switched
            // on is recorded so that only those are switched off again afterwards.
            var terrainStuff = Resources.FindObjectsOfTypeAll(typeof(TerrainCollider)) as Collider[];
            List<Collider> collidersToRevertState = new List<Collider>();

            foreach (var terrainCollider in terrainStuff) {
                if (!terrainCollider.enabled) {
                    terrainCollider.enabled = true;
                    collidersToRevertState.Add(terrainCollider);
                }
            }

            foreach (var point in realPathPoints)
            {
                var rayCastSucess = false;
                // The ray starts deltaRayLength above the point and casts down, so a path point
                // lying slightly below the ground still hits it.
                if (Physics.Raycast(point + Vector3.up * deltaRayLength, -Vector3.up, out hit, rayLength, _groundLayerMask))
                {
                    rayCastHitPoint = hit.point;
                    rayCastSucess = true;
                }


                if (!rayCastSucess)
                {
                    // Each retry doubles both the start height and the ray length: 2 up and 64
                    // long, then 4 and 128, 8 and 256, 16 and 512, 32 and 1024, after which the
                    // 1000 limit stops the loop. Both values carry over to later points, which
                    // start from the grown values.
                    do {
                        deltaRayLength *= 2;
                        rayLength = rayLength * 2;
                        rayCastSucess = Physics.Raycast(point + Vector3.up * deltaRayLength, -Vector3.up, out hit, rayLength, _groundLayerMask);
                    } while (!rayCastSucess && deltaRayLength < rayLength && rayLength < 1000f);

                    if (rayCastSucess == false)
                    {
                        Debug.LogError($"Raycast did not hit for point {point}");
                        collidersToRevertState.ForEach(col => col.enabled = false);
                        // Returns before floorPoints and _floorPath are assigned, so neither holds
                        // a partial result.
                        return;
                    }

                    rayCastHitPoint = hit.point;
                }

                var distance = Vector3.Magnitude(point - rayCastHitPoint);
                distances.Add(distance);
                raycastHitPoints.Add(rayCastHitPoint);
            }

            lineData.floorPoints = raycastHitPoints;
            _floorPath = raycastHitPoints.ToArray();

            // used when editor is on tm mode for setting the terrain mask
            _rayCastMaxLenght = distances.Max() + deltaRayLength;

            collidersToRevertState.ForEach(col => col.enabled = false);
        }

        /// <summary>
        /// Consistency check between the node partial lengths and the stored partial paths and
        /// percents. It returns true only when every entry in boolList holds, and it relies on
        /// OnLineClosed having filled both arrays.
        /// </summary>
        bool iTweenMethodsDebug()
        {
            var partialLengths = new List<float>();
            var newPointsHaveGreaterPartialPaths = true;

            for (int i = 1; i < lineData.controlPath.Length; i++)
            {
                var newPointPartialLength = iTween.getPartialPathLength(lineData.lineRendererPath, lineData.controlPath[i].position);
                var lastPointPartialLength = iTween.getPartialPathLength(lineData.lineRendererPath, lineData.controlPath[i - 1].position);

                partialLengths.Add(newPointPartialLength - lastPointPartialLength);

                if (lastPointPartialLength > newPointPartialLength && newPointsHaveGreaterPartialPaths == true)
                {
                    newPointsHaveGreaterPartialPaths = false;
                }
            }

            var isClose = _routePartialPercents.ToList().Sum() - 1f < 0.001f;
            var nodesAreEqual = _nodesInserted || iTween.PathLength(lineData.controlPath) == iTween.PathLength(lineData.lineRendererPath);
            var o = _routePartialPaths.ToList().Sum();
            var closeEnough = _routePartialPaths.ToList().Sum() == pathLength;

            // Stays false when there are no partial lengths, that is, with fewer than two control
            // points.
            var closeEnoughPartialPaths = false;
            var i_2 = 0;
            foreach (var e in partialLengths)
            {
                if(e != _routePartialPaths[i_2])
                {
                    closeEnoughPartialPaths = false;
                    break;
                } else
                {
                    closeEnoughPartialPaths = true;
                }
                i_2++;
            }

            var boolList = new List<bool>()
            {
                isClose, // first and last percents should add up to approx 1
                closeEnoughPartialPaths, // pathPartialLengths should be the same
                closeEnough, // is the sum of the partial lengths of the simplified points equal to the partial length of the (((""full"")) floor) points
                nodesAreEqual,
                newPointsHaveGreaterPartialPaths // should be true.
            };
            return !boolList.Contains(false);
        }

        public void OnLineClosed()
        {
            if(_isRouteSetFromSerialized)
            {
                _floorPath = new Vector3[lineData.floorPoints.Count()];
                _floorPath = lineData.floorPoints.ToArray();
            } else
            {
                _floorPath = new Vector3[iTween.getPathPoints(lineData.lineRendererPath).Length];
                var unsetFloorPath = _floorPath;
                setFloorPath();
                if (_floorPath == unsetFloorPath)
                {
                    return;
                }
            }

            // routes with only one node shouldn't set stuff up - it's cause the calculated distances will be disallowed (since it's the distance between the two nodes that is used).
            if (lineData.nodes.nodeCount < 2)
            {
                return;
            }

            pathLength = iTween.PathLength(_floorPath);
            pathStraightRouteLenght = iTween.PathStraightRouteLength(lineData.controlPath);
            _nodesInserted = lineData.nodes.nodesInserted();

            // Once nodes have been inserted, partial lengths and percents are measured along the
            // floor path; otherwise they come from the control path alone.
            _routePartialPaths = _nodesInserted ? iTween.PathPartialLengths(lineData.controlPath, _floorPath) : iTween.PathPartialLengths(lineData.controlPath);
            _routePartialPercents = _nodesInserted ? iTween.PathPartialPercents(lineData.controlPath, _floorPath) : iTween.PathPartialPercents(lineData.controlPath);

            if (simMode.IsTrainingManagerMode())
            {
                // ui node
                lineData.nodes.ForEach(node => node.setNodeUITransform());

                // linerenderer
                lineRendererTMModeSet();

                // force the nodes to set sprites
                lineData.nodes.ForEach(node => node.setNodeSprites());
            }

            // sets the route line renderer in simulation mode.
            else if (simMode.IsSimulationMode())
            {
                lineRendererSimulationModeSet();
            }

            if (simMode.IsTrainingManagerMode())
            {
                // The distance canvas is only destroyed in training manager mode, after the
                // renderer and sprites are set.
                _lineManager.destroyDistanceToNextNodeCanvas();
            }

            // Set last, so only a route that went through the full setup reports itself closed.
            _isClosed = true; // line editing is completed
        }


        // initialization ## Called from TM ##
        public void Initialize()
        {
            if(simMode.IsTrainingManagerMode()) // only needs to set the mask on the tm mode
            {
                _groundLayerMask = _lineManager.groundLayerMask;
                _mesh = new Mesh();
            }
            else // exe
            {
                int ignoreTerrainLayer = 1 << LayerMask.NameToLayer("P_Ground");
                LayerMask.NameToLayer("P_SandTerrain");
                int normalTerrainlayer = 1 << LayerMask.NameToLayer("P_GroundTerrain");
                _groundLayerMask = ignoreTerrainLayer | ignoreTerrainLayer | normalTerrainlayer;
            }
        }

        // ———————————————— CONSTRUCTOR ————————————————


        // This constructor will be used to fill the _lineManager data (Routes) for either the ExeMode or TM mode.
        // need these two.
        [Inject]
        public CircuitLineController(Vector3 initPos)
        {
        }

        public CircuitLineController()
        {
        }

        // ———————————————— DATA SERIALIZE/DESERIALIZE METHODS ————————————————

        // for TM only
        // it's done this way because the line renderer _must_ have the same points as the serialized nodes since we use this one to identify things 
        // for example, creating a node from a line renderer point position.
        public void InitCreatedFromFactoryCircuitLine(Vector3 initPos)
        {
            // Must be set before createCircuitLineNode, which does nothing while editing is off.
            editionStatus = true; // set editor on

            // in the free route system, every new route is instantiated by the first node, that's why we do it this way

            // creating an unique _id for the route
            var _id = Guid.NewGuid().GetHashCode();  
            
            lineData = new TmCircuitLine(initPos, _id, _lineManager.getAvailableRouteNameId()); // the position will be the first node created for this path.

            createCircuitLineNode(initPos);

            // Index 0 exists because createCircuitLineNode has just added the first node.
            _lineManager._selectedNode = _lineData.nodes[0];

            // Runs after lineData exists and sets the ground mask and mesh needed later when the
            // line closes.
            Initialize();
        }

        public void createCircuitLineNode(Vector3 pos)
        {
            if (!editionStatus)
            {
                return;
            }

            // Creating the node
            var id = lineData.nodes.nodeCount; // the node _id.
            var lineDataId = lineData.id;
            var node = _nodeFactory.Create(pos, id, lineDataId);
            
            // The node is isntantiated according to the way the player orders. the position in which we want it to be instantitedis specified la.
            node.transform.position = pos;
            node.nodepos = pos;
            node.name = $"tmFreeRouteNode_{id}_fromRoute_{lineDataId}";

            // adds to the _lineData
            lineData.nodes.Add(node);

            node.distancePanelIntantiate();
        }
        public void initializeFreeRouteNode(Vector3 pos, int nodeId, int routeId, Settings serializedNode)
        {
            if(!editionStatus)
            {
                return;
            }

            var node = _nodeFactory.Create(pos, nodeId, routeId);
            node.transform.position = pos;

            // The name prefix tells line-render-path nodes apart from inserted ones. It uses the
            // same scheme as nodeIdsReset.
            node.name = serializedNode.isPartOfLineRenderPath ? $"tmFreeRouteNode_{serializedNode.id}_fromRoute_{lineData.id}" : $"InsertedNode_{serializedNode.id}_fromRoute_{lineData.id}";

            node.settings = serializedNode;

            lineData.nodes.Add(node);
        }

        public void OnDrawGizmos()
        {
            if(ObjectUtil.IsNotNull(lineData.controlPath))
            {
                iTween.DrawPath(lineData.lineRendererPath, Color.blue);
            }
            if(ObjectUtil.IsNotNull(_floorPath))
            {
                if (_floorPath.Length != 0)
                {
                    iTween.DrawPath(_floorPath, Color.green);
                }
            }
        }

        Vector3 getPointOnPath(Transform[] path, float percent)
        {
            return iTween.PointOnPath(path, percent);
        }

        /// <summary>
        /// Inclusive running sum over indexes 0 to node. For example, [0.2, 0.3, 0.5] with node 1
        /// gives 0.5.
        /// </summary>
        float sumOfElementsUntilSelfNodeIncluded(float[] array, int node) {

            float sum = 0;
            for (int i = 0; i <= node; i++)
            {
                sum += array[i];
            }

            return sum;
        }

        /// <summary>
        /// Returns the first segment whose cumulative percent reaches pathPos. For example,
        /// percents [0.2, 0.3, 0.5] with pathPos 0.4 give 1.
        /// </summary>
        int getCurrentNode(float pathPos) 
        {
            var routePartialPercents = _routePartialPercents;
            var nodeSequencerFound = false;
            int i = 0;
            while (!nodeSequencerFound && i < routePartialPercents.Length - 1)
            {
                if (pathPos <= sumOfElementsUntilSelfNodeIncluded(routePartialPercents, i)) {
                    nodeSequencerFound = true;
                    break;
                }
                i++;
            }
            return i;
        }

        // ———————————————— XML SERIALIZE/DESERIALIZE METHODS ————————————————

        public void ReadXml(XmlReader reader)
        {
           // Consumes the wrapper element around the route, then reads the CircuitLineData
           // element, then closes the wrapper. The order must match what the outer serializer
           // writes.
           reader.ReadStartElement();

            XmlRootAttribute root = new XmlRootAttribute("CircuitLineData");
            var serializer = new XmlSerializer(typeof(TmCircuitLine), root);
            lineData = (TmCircuitLine)serializer.Deserialize(reader);

            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes only the inner CircuitLineData element, because the caller of
            // IXmlSerializable writes the wrapper element.
            XmlRootAttribute root = new XmlRootAttribute("CircuitLineData");
            var serializer = new XmlSerializer(typeof(TmCircuitLine), root);
            serializer.Serialize(writer, lineData);

        } 

        public XmlSchema GetSchema()
        {
            // Returning null follows the IXmlSerializable convention.
            return null;
        }

        // ———————————————— HELPER METHODS ————————————————

        public void nodeIdsReset()
        {
            // Ids and names are rewritten to list positions after every insert or delete, so id
            // equals index.
            for (int i = 0; i < lineData.nodes.nodeCount; i++)
            {
                lineData.nodes[i].id = i;
                lineData.nodes[i].gameObject.name = lineData.nodes[i].isPartOfLineRenderPath ? $"tmFreeRouteNode_{i}_fromRoute_{lineData.id}" : $"InsertedNode_{i}_fromRoute_{lineData.id}";
            }
        }

        // ———————————————— LINE RENDERER SETUP ————————————————
        // **** TRAINING MODE

        public void lineRendererTMModeSet()
        {
            // Look if the manager already has a line renderer for the data created. This would happen when we're, for example, 
            // reinitializing the _lineData.lineRendererPath. 
            if (!_lineManager._lineRenderers.ContainsKey(lineData.id))
            {
                _lineManager._lineRenderers[lineData.id] = _lineRenderFactory.Create();
                var spawnedLineRender = _lineManager._lineRenderers[lineData.id].gameObject;
                spawnedLineRender.name = spawnedLineRender.name + "_Route_" + lineData.id.ToString();
            }

            var lineRenderer = _lineManager._lineRenderers[lineData.id]._unityEngineLineRender;

            lineRenderer.material = _settings.TMModeMaterial;
            lineRenderer.material.color = lineData.lineColor;

            // Set width only on first instantiation
            if (lineData.lineWidth == -1)
            {
                lineData.lineWidth = _settings.defaultLineWidth;
            }
            lineRenderer.startWidth = lineData.lineWidth;
            lineRenderer.endWidth = lineData.lineWidth;

            var meshCollider = _lineManager._lineRenderers[lineData.id]._meshCollider;

            var realPoints = iTween.getPathPoints(_floorPath);

            lineRenderer.positionCount = realPoints.Length;
            lineRenderer.SetPositions(realPoints);

            // set collider
            lineRenderer.BakeMesh(_mesh, _lineManager._cam, false);
            meshCollider.sharedMesh = _mesh;
        }


        // **** SIMULATION MODE 
        private void OnLineRendererSpawned(GameObject spawned)
        {
            var lineRenderer = spawned.GetComponent<CircuitLineRenderer>()._unityEngineLineRender;
            lineRenderer.alignment = LineAlignment.TransformZ;
            lineRenderer.material = _settings.SimModeMaterial;
            lineRenderer.startWidth = lineData.lineWidth;
            lineRenderer.endWidth = lineData.lineWidth;

            var tempPoints = iTween.getPathPoints(_floorPath);
            for (int i = 0; i < tempPoints.Length; i++)
                tempPoints[i].y += 0.05f; // some offset so it does not overlap with the line points.

            lineRenderer.positionCount = tempPoints.Length;
            lineRenderer.SetPositions(tempPoints);
            lineRenderer.material.color = lineData.lineColor;
        }

        void lineRendererSimulationModeSet()
        {
            var name = _settings.circuitLineRenderer.gameObject.name;
            // The entity is loaded and then network-created through callbacks, so the renderer may
            // not be set up yet when OnLineClosed returns.
            _goCreationService.GetEntity(name,
                new Action<GameObject>(
                    (loadedObject) => {
                        _goCreationService.NetCreate(loadedObject, new Action<GameObject>(spawned => OnLineRendererSpawned(spawned)));
                })
            );
        }

        // ———————————————— INTERACTION WITH ROUTES (INSERT / REMOVE NODES) ————————————————


        Vector3 getNearestPathPoint(Vector3 rayCastHitPoint)
        {
            var distancesToPoint = new Dictionary<Vector3, float>();
            // Points are dictionary keys, so duplicate floor points collapse into one entry.
            _floorPath.ToList().ForEach(point => distancesToPoint[point] = Vector3.Magnitude(point - rayCastHitPoint));
            // On equal distances the earlier entry wins, giving the first closest point.
            var minDistanceNode = distancesToPoint.Aggregate((l, r) => l.Value < r.Value ? l : r).Key;

            return minDistanceNode;
        }

        /// <summary>
        /// Item2 is used by insertNodeInPoint as the list position for the new node, so it lands
        /// just before the next node.
        /// </summary>
        Tuple<int, int> getNeighborNodeIndexes(Vector3 clickedPoint) // returns tuple of (prev node index, next node index)
        {
            var closestPoint = getNearestPathPoint(clickedPoint);

            var closestPointPercentage = iTween.getPathPointPercent(_floorPath, closestPoint); // gets the % of the point.

            // This is the tricky part: the node indexes are not on the _lineData.controlPath array - they're on the _lineData.nodes array. 
            // Since the closestPointPercentage is in relation to _lineData.controlPath, it does not correspond to a specific node index in _lineData.nodes
            // Therefore it's necessary to drag it step by step.
            var posVector = new List<float>();
            var delta = 0f;

            var routePartialPercents = _routePartialPercents;
            foreach (var partialPathPercent in routePartialPercents.ToList())
            {
                delta += partialPathPercent;
                posVector.Add(delta);
            }

            int index1 = -1;
            int index2 = -1;

            // A point before the first cumulative percent gives (0, 1) after the final minus one.
            // Otherwise, for the interval i to i+1, the result is (i + 1, i + 2). For example,
            // with cumulative percents [0.2, 0.5, 1.0] and a point at 0.3, the result is (1, 2).
            if (closestPointPercentage >= 0 && closestPointPercentage <= posVector.ElementAt(0))  // Exception: the given point lies before the first element.
            {
                index1 = 1;
                index2 = 2;
            } else
            {
                for (int i = 0; i < posVector.Count() - 1; i++)
                {
                    if (posVector.ElementAt(i) < closestPointPercentage && closestPointPercentage <= posVector.ElementAt(i + 1))
                    {
                        index1 = i + 2;
                        index2 = i + 3;
                        break;
                    }                
                }
            }

            // aux handling
            if(index1 == -1 || index2 == -1)
            {
                // Only logs the error; the method still returns.
                Debug.LogError("Neighbor index find in path error");
            }

            return new Tuple<int, int>(index1 - 1, index2 - 1);
        }

        // Useful in other situations when we need to get the nearest point on the path in relation to a given external point - while this is quite trivial in transform dependent scripts,
        // it takes some effort for non transform-dependents implementation details.
        public void debugLogNearestPointAndPercentage(Vector3 point)
        {
            var p = getNearestPathPoint(point);

            Debug.LogError(iTween.getPathPointPercent(lineData.controlPath, p).ToString());
        }

        public void insertNodeInPoint(Vector3 clickedPoint)
        {
            if (!editionStatus)
            {
                return;
            }

            var parentPoints = getNeighborNodeIndexes(clickedPoint);
            var id = parentPoints.Item2;
            var routeId = lineData.id;
            var nearestPointPath = getNearestPathPoint(clickedPoint);

            var inserted = _nodeFactory.Create(nearestPointPath, id,  routeId);
            inserted.transform.position = nearestPointPath;
            // Marks the node as inserted, which gives it the InsertedNode name prefix in
            // nodeIdsReset.
            inserted.isPartOfLineRenderPath = false;

            lineData.nodes.Insert(parentPoints.Item2, inserted);

            // Overwrites the id passed to the factory with the node's new list position and shifts
            // the ids of the nodes after it.
            nodeIdsReset();
        }

        public void deleteNode(TmCircuitLineNode node)
        {
            // This method deletes a node from the route.

            // Is it the first node? If so..
            if (node.isTheFirst())
            {
                    var _ = lineData.nodes.Find(nodeElement => nodeElement.id == 1); // the subsequent one chronologycally
            }

            // **** The node is removed from the array. The UI objects are destroyed in the route manager.

            lineData.nodes.Remove(node);

            // Fix node ids here since the imaginary position of the node in question has been deleted.
            nodeIdsReset();

        }

    }
}
