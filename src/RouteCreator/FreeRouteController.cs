/*
 * Drives one free route, shared by Training Manager editing and simulation playback: it holds the
 * serializable route data (nodes, paths, prefab) and the character that travels along it. While
 * editing, nodes are added, inserted or deleted. Setting editionStatus to false runs
 * OnRouteClosed, which projects the drawn path onto the ground with raycasts and computes the path
 * length and the per-segment lengths and fractions. Playback needs those values, so the route must
 * be closed before play. Then each Update advances pathPosition, a 0..1 fraction of the floor
 * path: the current node's speed settings turn into a per-frame step, and the character is moved
 * to the matching floor point and turned toward a look-ahead point. IXmlSerializable wraps only
 * routeData, under a "FreeRouteData" root.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Linq;
using LS.Extensions;
using MojoSharp.SmartObjects;
using TellaDor.Graphics.AWS;
using TellaDor.Scripting;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

namespace RouteCreator
{
    /// <summary>
    /// Controls a Free Route class created in the Train Manager.
    /// This script should be in a common place between TM and Sim, to behave as one 
    /// in relation to the route.
    /// </summary>
    public partial class FreeRouteController : IXmlSerializable, IInitializable
    {
        // dependancies
        [InjectOptional] private TrainingManagerEditorFreeRouteManager _frManager;
        /// <summary>
        /// Initialize reads _frManager only in Training Manager mode and _frRuntimeManager only
        /// otherwise, so each of these optional fields is used in just one mode.
        /// </summary>
        [InjectOptional] private FreeRouteLineRenderer.FreeRouteLineRendererFactory _lineRenderFactory;
        [InjectOptional] private FreeRouteRuntimeManager _frRuntimeManager;

        [Inject] private FreeRoutesInstaller.FreeRouteSettings _settings;
        [Inject] public IGameObjectCreationService _goCreationService;
        [Inject] private ISimulatorModes simMode;

        // serializable members
        private TMFreeRouteData _routeData;
        /// <summary>
        /// Replaced by instantiateByName once a spawned object arrives; the previous character's
        /// GameObject is destroyed then.
        /// </summary>
        public FreeRouteCharacter _character;

        // global variables
        private float pathPosition;
        private RaycastHit hit;
        private RaycastHit hit2;
        /// <summary>
        /// Starts at 32 in setFloorPath and doubles there whenever a point needs a longer ray.
        /// </summary>
        float rayLength;
        float pathLength;
        /// <summary>
        /// Straight-line length through the control points, computed in OnRouteClosed.
        /// </summary>
        float pathStraightRouteLenght;
        /// <summary>
        /// True when the node list holds nodes inserted on the path; this switches how
        /// OnRouteClosed computes partial lengths and percents.
        /// </summary>
        bool _nodesInserted;
        readonly float brakingDecelerationInms2;
        /// <summary>
        /// Amount added to pathPosition this frame, produced by updateDeltaPath.
        /// </summary>
        private float _deltaPath;
        /// <summary>
        /// Index of the node whose segment the character is in; it picks which node's speed, light
        /// and direction settings apply.
        /// </summary>
        public int _currentNode { get; private set; }

        private bool _editionStatus;
        private bool _isPlaying;
        /// <summary>
        /// Length of each segment between consecutive control points, filled in OnRouteClosed.
        /// </summary>
        private float[] _routePartialPaths;
        /// <summary>
        /// Fraction of the whole path taken by each segment; getCurrentNode and
        /// getNeighborNodeIndexes add these up into running totals.
        /// </summary>
        private float[] _routePartialPercents;
        /// <summary>
        /// Set in Initialize from the active manager; every ground raycast in this class is limited
        /// to these layers.
        /// </summary>
        private int _groundLayerMask;
        // getters and setters
        public bool _isClosed;
        /// <summary>
        /// Largest vertical gap between a drawn point and the ground, plus the final ray start
        /// height from setFloorPath.
        /// </summary>
        public float _rayCastMaxLenght;
        public bool _isCharacterVisible { get; set; }
        /// <summary>
        /// Path fraction added to or taken from the current position to find the point the
        /// character faces.
        /// </summary>
        private float lookAheadAmount;

        /// <summary>
        /// When true, OnRouteClosed reuses the stored floor points and setCharacterInitPosAndRot
        /// reuses the stored character position instead of raycasting.
        /// </summary>
        public bool _isRouteSetFromSerialized;

        /// <summary>
        /// Created in Initialize in Training Manager mode only; routeLineRendererSet, which runs
        /// only in that mode, bakes the line into it.
        /// </summary>
        private Mesh _mesh;

        /// <summary>
        /// The drawn path with every point dropped onto the ground; movement, gizmos and the line
        /// renderer all follow it.
        /// </summary>
        public Vector3[] _floorPath;
        [Inject] private FreeRouteNode.Factory _nodeFactory;
        private Vector3 floorPosition;
        /// <summary>
        /// Point the character is turned toward after each move, chosen in findFloorAndRotation.
        /// </summary>
        private Vector3 _lookTarget;
        /// <summary>
        /// Vector from the character's start spot to the first node, used for the first facing and
        /// for backwards resets.
        /// </summary>
        private Vector3 _initDir;

        public class FreeRouteFactory : Factory<Vector3, FreeRouteController>
        {
        }
        /// <summary>
        /// Makes the first frame near the path start face along _initDir; later frames near the
        /// start use a fixed path point instead.
        /// </summary>
        private bool _firstLookAt;


        public TMFreeRouteData routeData { get { return _routeData; } 
                                           set { _routeData = value; } }

        /// <summary>
        /// Setting false closes the route and recomputes all path data through OnRouteClosed;
        /// setting true only re-enables node creation and insertion.
        /// </summary>
        public bool editionStatus { 
            get { return _editionStatus; }
            set
            {
                _editionStatus = value;
                if (!_editionStatus)
                {
                    OnRouteClosed();
                }
            }
        }

        /// <summary>
        /// Only this setter enables a disabled pedestrian animator; stop, resume and setRoutePlay
        /// write the field directly and skip it.
        /// </summary>
        public bool isPlaying { get { return _isPlaying; }
                                set { _isPlaying = value;
                                      if(_isPlaying)
                                      {
                                          if (_character.isPedestrian && !_character.animator.enabled)
                                              _character.animator.enabled = true;
                                      }
                                    } }


        // Coordinates translate to real point in world space
        void setFloorPath()
        {
            // Drops each point of the drawn path straight down onto the ground layers and stores
            // the hits as the floor path.
            var routePoints = iTween.getPathPoints(routeData.lineRendererPath);
            var distances = new List<float>();

            List<Vector3> floorPoints = new List<Vector3>();
            // startHeight and rayLength are shared by all points, so once one point needs a longer
            // ray, later points keep the larger values.
            int startHeight = 1;
            RaycastHit hit;

            Vector3 correctPoint = Vector3.zero;

            rayLength = 32;

            // Disabled terrain colliders are switched on for the raycasts and switched off again
            // on both exit paths.
            var terrainColliderArray = Resources.FindObjectsOfTypeAll(typeof(TerrainCollider)) as Collider[];
            var collidersDisabled = new List<Collider>();

            foreach (var collider in terrainColliderArray)
            {
                if(!collider.enabled)
                {
                    collider.enabled = true;
                    collidersDisabled.Add(collider);
                }
            }

            foreach (var point in routePoints)
            {
                bool got_hit = false;
                if (Physics.Raycast(point + Vector3.up * startHeight, -Vector3.up, out hit, rayLength, _groundLayerMask))
                {
                    correctPoint = hit.point;
                    got_hit = true;
                }

                if (!got_hit)
                {
                    // Each retry doubles both the start height and the ray length: 2/64, 4/128,
                    // 8/256, 16/512, then 32/1024, where the rayLength < 1000 check ends the loop
                    // after at most five retries.
                    do
                    {
                        startHeight *= 2;
                        rayLength *= 2;
                        got_hit = Physics.Raycast(point + Vector3.up * startHeight, -Vector3.up, out hit, rayLength, _groundLayerMask);
                    }
                    while (!got_hit & startHeight < rayLength & rayLength < 1000f);

                    // On a miss the method returns without assigning _floorPath; OnRouteClosed
                    // spots this by comparing references.
                    if (!got_hit)
                    {
                        Debug.LogError(string.Format("Raycast did not hit for point {0}", point));
                        collidersDisabled.ForEach(col => col.enabled = false);
                        return;
                    }
                    else
                        correctPoint = hit.point;
                }

                // Vertical gap between the drawn point and the ground under it; the largest gap
                // sets _rayCastMaxLenght.
                var distance = Vector3.Magnitude(point - correctPoint);
                distances.Add(distance);
                floorPoints.Add(correctPoint);
            }

            // store floor points in route data, serialize the floor points as well
            routeData.floorPoints = floorPoints;
            _floorPath = floorPoints.ToArray();

            _rayCastMaxLenght = distances.Max() + startHeight;

            collidersDisabled.ForEach(col => col.enabled = false);
        }

        /// <summary>
        /// Set character position and rotation
        /// This will be done in the first update tick
        /// </summary>
        public void setCharacterInitPosAndRot()
        {
            // Places the character just behind the first control point, on the line from node 0 to
            // node 1, so at least two nodes must exist.
            var direction = Vector3.Normalize(routeData.nodes[1].nodePos - routeData.nodes[0].nodePos);
            // Records the character's rotation before it is moved and turned below.
            routeData.characterRotation = _character.eulerAngles;

            switch(_character.type)
            {
                case AssetType.pedrestrian:
                    _character.transform.position = routeData.nodes.controlPath[0].position - direction * 2.5f;
                    break;
                case AssetType.ball:
                    _character.transform.position = routeData.nodes.controlPath[0].position - direction * 3f;
                    break;
                default:
                    var meshRenderer = _character.gameObject.transform.GetComponentInChildren<MeshRenderer>();
                    float bounds_z_scale = meshRenderer.bounds.size.z;
                    // Objects under 2.5 long count as 2.5; longer ones use half their length plus
                    // 1. For a length of 6 that gives 4, so the offset is 4/2 + 1 = 3 minus the
                    // pivot shift.
                    bounds_z_scale = bounds_z_scale < 2.5f ? 2.5f : meshRenderer.bounds.size.z / 2f + 1f;
                    _character.transform.position = routeData.nodes.controlPath[0].position - direction * ( bounds_z_scale / 2f + 1f - _character.PivotZTranslation );
                    break;
            }

            if(!_isRouteSetFromSerialized)
            {
                RaycastHit hit;
                float rayCastMultiplier = 1;
                // The ray starts 10 units above the character, and its length doubles from 1 until
                // it hits or reaches 512.
                while(!Physics.Raycast(_character.transform.position + new Vector3(0f, 10f, 0f), Vector3.down, out hit, rayCastMultiplier, _groundLayerMask) & rayCastMultiplier < 500)
                    rayCastMultiplier *= 2f;

                _character.transform.position = hit.point;
            }

            else
                _character.transform.position = routeData.characterPosition;

            // Stored so that a route loaded later with _isRouteSetFromSerialized can reuse it.
            routeData.characterPosition = _character.transform.position;

            // Facing from the start spot toward node 0; findFloorAndRotation and resetRoute reuse
            // this vector.
            _initDir = routeData.nodes[0].nodePos - _character.transform.position;
            _character.transform.rotation = Quaternion.LookRotation(_initDir);
        }

        /// <summary>
        /// Self-check of the computed path data: returns true only if all five conditions in the
        /// list below hold.
        /// </summary>
        bool iTweenMethodsDebug()
        {
            var lenghts = new List<float>();
            bool iteratePartLen = true;
            
            // Measures each segment along the drawn path and notes any control point that sits
            // earlier on the path than the one before it.
            for (int i = 1; i < routeData.controlPath.Length; i++)
            {
                var solaP = iTween.getPartialPathLength(routeData.lineRendererPath, routeData.controlPath[i].position);
                var starP = iTween.getPartialPathLength(routeData.lineRendererPath, routeData.controlPath[i - 1].position);

                // the distance that are the nodes located further from the begining - the nodes located closer to the beging of the path.
                lenghts.Add(solaP - starP);

                if (starP > solaP & iteratePartLen)
                    iteratePartLen = false;
            }

            // partial lenghts are consecutive
            var consecutivePartLens = _routePartialPercents.ToList().Sum() - 1 < 0.001f;

            // if the lenght of the floor path is not equal to the lenght of the line renderer path
            // path was deformed during creation, partial percents and path have to be calculated separately
            var correctPathLen = _nodesInserted || iTween.PathLength(routeData.controlPath) == iTween.PathLength(routeData.lineRendererPath);

            var sumPartLen = _routePartialPaths.ToList().Sum();

            var sumPartPathWithPathLen = _routePartialPaths.ToList().Sum() == pathLength;

            // Exact float comparison per segment; equalLenghts stays false when there are no
            // segments.
            var equalLenghts = false;
            var index = 0;

            foreach(var lenght in lenghts)
            {
                if(lenght != _routePartialPaths[index])
                {
                    equalLenghts = false;
                    break;
                }
                equalLenghts = true;
                index++;
            }

            var times = new List<bool>() { consecutivePartLens, equalLenghts, sumPartPathWithPathLen, correctPathLen, iteratePartLen };

            if (times.Contains(false))
                return false;
            return true;
        }

        /// <summary>
        /// Builds the floor path and segment data needed for playback, and marks the route closed
        /// only if every step succeeds.
        /// </summary>
        public void OnRouteClosed()
        {

            if(_isRouteSetFromSerialized)
            {
                _floorPath = new Vector3[routeData.floorPoints.Count()];
                _floorPath = routeData.floorPoints.ToArray();
            }

            else
            {
                // prepare floor path, floor points are further used in iTween functions
                _floorPath = new Vector3[iTween.getPathPoints(routeData.lineRendererPath).Length];
                // setFloorPath swaps in a new array on success, so the reference staying the same
                // means a raycast failed.
                var unsetFloorPath = _floorPath;
                setFloorPath();
                if (_floorPath == unsetFloorPath)
                    return;
            }
            
            // With fewer than two nodes there are no segments, so the route stays unclosed.
            if (routeData.nodes.nodeCount < 2)
                return;
            

            pathLength = iTween.PathLength(_floorPath);
            pathStraightRouteLenght = iTween.PathStraightRouteLength(routeData.controlPath);

            // calculate lenghts that are between routePoints (e.g 1st to 2nd node, 2nd to 3rd node ...)
            _nodesInserted = routeData.nodes.nodesInserted();
            // Once nodes have been inserted, lengths and percents are measured against the floor
            // path as well as the control path.
            _routePartialPaths = _nodesInserted ? iTween.PathPartialLengths(routeData.controlPath, _floorPath) : iTween.PathPartialLengths(routeData.controlPath);
            

            _routePartialPercents = _nodesInserted ? iTween.PathPartialPercents(routeData.controlPath, _floorPath) : iTween.PathPartialPercents(routeData.controlPath);


            // In Training Manager mode, node UI is updated and the line renderer rebuilt from the
            // new floor path before node sprites are set.
            if (simMode.IsTrainingManagerMode())
            {
                routeData.nodes.ForEach(node => node.setNodeUITransform());
                routeLineRendererSet();
                routeData.nodes.ForEach( node => node.setNodeSprites());
            }

            _isClosed = true;
        }

        /// <summary>
        /// Finds the character option whose first tuple item equals name and returns its second
        /// item, the asset type; a null result is logged.
        /// </summary>
        AssetType getTypeByName(string name)
        {
            var type = _settings.characterOptions.FirstOrDefault(option => option.Value.Item1 == name).Value.Item2;
            if(ObjectUtil.IsNull(type))
            {
                Debug.LogError("Could not obtain character type for prefab: " + name);
            }
            return type;
        }

        /// <summary>
        /// Create instance of the free route character
        /// </summary>
        public void instantiateByName(string name)
        {
            // The character is created through callbacks, so _character changes only when the
            // spawned object is delivered.
            try
            {
                _goCreationService.GetEntity(name, 
                                             (loadedObject) => _goCreationService.NetCreate(loadedObject, spawned =>
                                             {
                                                 spawned.transform.position = routeData.nodes[0].nodePos;
                                                 // Objects that are not logsim vehicles are also run
                                                 // through the simulation creator template.
                                                 if (getTypeByName(name) != AssetType.logsimVehicle)
                                                     CreatorTemplates.Instantiate(spawned, Mode.Simulation);
                                                 if (ObjectUtil.IsNotNull(_character))
                                                     GameObject.DestroyImmediate(_character.gameObject);
                                                 _character = new FreeRouteCharacter(spawned.transform, _settings);
                                             }));
            }
            catch(Exception ex)
            {
                Debug.LogError("Unable to instantantiate free route's character! You probably need to assign asset bundle to prefab: " + name);
                Debug.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Chooses the ground layer mask from whichever manager matches the current mode; only
        /// Training Manager mode gets a mesh for the route collider.
        /// </summary>
        public void Initialize()
        {
            if (simMode.IsTrainingManagerMode())
            {
                _groundLayerMask = _frManager.groundLayerMask;
                _mesh = new Mesh();
            }
            else
                _groundLayerMask = _frRuntimeManager.groundLayerMask;
                
        }

        /// <summary>
        /// Encapsulates initialization of the free route
        /// </summary>
        public void InitCreatedFromFactoryFreeRoute(Vector3 initPos)
        {

            // Set first, because createFreeRouteNode does nothing while editing is off.
            editionStatus = true;
            // The route id is the hash code of a fresh Guid; it keys the line renderer dictionary
            // and appears in node names.
            var id = Guid.NewGuid().GetHashCode();
            var name = _frManager.GenerateName();

            routeData = new TMFreeRouteData(initPos, id, _settings.routeDefaultSettings, name);
            // The first node is created before Initialize sets the layer mask; with one node no
            // raycast runs yet.
            createFreeRouteNode(initPos);

            // first initialization is either TMFreeRouteCharacter or FRcharacter
            var routePrefab = _settings.characterOptions
                                .FirstOrDefault(entity => entity.Value.Item2 == _settings.routeDefaultSettings.FreeRouteEntityType).Value.Item1;

            routeData.prefab = routePrefab;
            instantiateByName(routePrefab);

            _frManager._selectedNode = routeData.nodes[0];
            // Sets the ground layer mask that later node placement and route closing need for
            // their raycasts.
            Initialize();
        }

        public void createFreeRouteNode(Vector3 pos)
        {
            if (!editionStatus)
                return;

            // The new id equals the current node count, so ids run 0, 1, 2 in creation order.
            var nodeId = routeData.nodes.nodeCount;
            var routeId = routeData.id;

            FreeRouteNode routeNode = _nodeFactory.Create(pos, nodeId, routeId);

            routeNode.transform.position = pos;
            routeNode.nodePos = pos;

            routeNode.name = string.Format("tmFreeRouteNode_{0}_fromRoute_{1}", nodeId, routeId);
            routeData.nodes.Add(routeNode);
            
            // At exactly two nodes a direction exists, so the character can be placed for the
            // first time.
            if (routeData.nodes.nodeCount == 2)
                setCharacterInitPosAndRot();
        }

        /// <summary>
        /// Rebuilds a node from serialized settings and appends it; nodes on the drawn path and
        /// inserted nodes get different name prefixes, as in nodeIdsReset.
        /// </summary>
        public void initializeFreeRouteNode(Vector3 pos, int nodeId, int routeId, FreeRouteNode.Settings serializedNode)
        {
            if (!editionStatus)
                return;

            var routeNode = _nodeFactory.Create(pos, nodeId, routeId);

            
            routeNode.transform.position = pos;
            routeNode.name = serializedNode.isPartOfLineRenderPath ? 
                                        String.Format("tmFreeRouteNode_{0}_fromRoute_{1}", serializedNode.id, routeData.id) : 
                                        string.Format("InsertedNode_{0}_fromRoute_{1}", serializedNode.id, routeData.id);
            
            routeNode.settings = serializedNode;
            
            routeData.nodes.Add(routeNode);

        }

        /// <summary>
        /// Blue shows the drawn path and green the ground-projected path.
        /// </summary>
        public void OnDrawGizmos()
        {
            if (ObjectUtil.IsNotNull(routeData.controlPath))
                iTween.DrawPath(routeData.lineRendererPath, Color.blue);

            if (ObjectUtil.IsNotNull(_floorPath) && _floorPath.Length > 0)
                iTween.DrawPath(_floorPath, Color.green);
        }
        Vector3 getPointOnPath(Transform[] path, float percent)
        {
            return iTween.PointOnPath(path, percent);
        }

        /// <summary>
        /// Order matters: speed and current node are updated first, then the step is computed from
        /// the new speed, then the position moves.
        /// </summary>
        void updateMovement()
        {
            updateCharacterMovement();
            updateDeltaPath();

            pathPosition += _deltaPath;
        }

        /// <summary>
        /// Inclusive prefix sum; node must be a valid index into array.
        /// </summary>
        float sumOfElementsUntilSelfNodeIncluded(float[] array, int node)
        {
            float sum = 0;
            for (int i = 0; i <= node; i++)
            {
                sum += array[i];
            }
            return sum;
        }
        int getCurrentNode(float pathPos)
        {
            int node = 0;
            // Walks the cumulative partial percents until they reach pathPos. For percents 0.2,
            // 0.5 and 0.3, a pathPos of 0.6 gives node 1, because 0.2 < 0.6 <= 0.7. A pathPos past
            // the last sum gives the last node.
            while (node < _routePartialPercents.Length - 1 && pathPos > sumOfElementsUntilSelfNodeIncluded(_routePartialPercents, node))
            {
                node++;
            }
            
            return node;
        }

        /// <summary>
        /// Applies the current node's acceleration, braking, forced speed and speed cap to the
        /// character's velocity for this frame.
        /// </summary>
        void updateCharacterMovement()
        {
            // Distance over length, modulo 1, turns distance into a path fraction: 150 travelled
            // on a 100 length path gives 0.5.
            _currentNode = getCurrentNode((_character.distanceTraveled / pathLength % 1));

            // True when braking outweighs the node's acceleration, so the net acceleration points
            // backwards.
            bool isDecelerationInvolved = brakingDecelerationInms2 * routeData.nodes[_currentNode].brakeIntensity + routeData.nodes[_currentNode].accelerationInms2 < 0;

            if (!routeData.nodes[_currentNode].forceVehicleSpeed)
            {
                // acceleration
                if (_character.speed.magnitude > 0.1f || iTween.nearlyEqualFloats(pathPosition, 0f, 0.01f) || routeData.nodes[_currentNode].accelerationInms2 != 0)
                {
                    _character.accel = (_character.transform.forward * (brakingDecelerationInms2 * routeData.nodes[_currentNode].brakeIntensity +
                                        routeData.nodes[_currentNode].accelerationInms2));
                    _character.accelSign = Math.Sign(Vector3.Dot(_character.accel, _character.transform.forward));
                }
                else
                {
                    _character.accel = Vector3.zero;
                    _character.speed = Vector3.zero;
                }
            }
            // Kept from before the speed is realigned, so the reversal check below can see if
            // braking turned the motion around.
            Vector3 prevSpeed = _character.speed;
            // Keeps the speed's magnitude but points it along the character's current facing.
            _character.speed = _character.transform.forward * _character.speed.magnitude;

            if (pathPosition == 0)
                _character.speed = (_character.transform.forward * routeData.initialSpeed);

            if (routeData.nodes[_currentNode].forceVehicleSpeed)
            {
                _character.speed = _character.transform.forward * routeData.nodes[_currentNode].forcedSpeed;
            }

            // update speed
            if (_character.speed.magnitude <= routeData.nodes[_currentNode].maxSpeed && !routeData.nodes[_currentNode].forceVehicleSpeed)
            {
                if (isDecelerationInvolved && iTween.nearlyEqualFloats((Vector3.Dot(prevSpeed, _character.transform.forward) / (prevSpeed.magnitude * 1f)), -1f, 0.01f))
                {
                    stop();
                    return;
                }
                _character.speed += _character.accel * Time.deltaTime;
            }

            else if (_character.speed.magnitude > routeData.nodes[_currentNode].maxSpeed && !routeData.nodes[_currentNode].forceVehicleSpeed)
                _character.speed = Vector3.Normalize(_character.speed) * (routeData.nodes[_currentNode].maxSpeed - 0.1f);
        }

        // calculates position of the next floor point on path
        void updateDeltaPath()
        {
            // Speed over path length gives the path fraction covered per second: 10 over 200 gives
            // 0.05.
            var percentOfPath = routeData.nodes[_currentNode].forceVehicleSpeed ? routeData.nodes[_currentNode].forcedSpeed / pathLength : _character.speed.magnitude / pathLength;

            if (percentOfPath != 0)
            {
                var lenghtOfPath = pathLength * percentOfPath;
                var distance = percentOfPath * Time.deltaTime;

                // Compares the world distance a fraction step really covers with the intended one
                // and scales the step to match.
                var nextPoint = iTween.PointOnPath(_floorPath, pathPosition + distance);
                var nextPointCurrently = iTween.PointOnPath(_floorPath, pathPosition);

                var magnitudeToNextFloorPoint = Vector3.Magnitude(nextPoint - nextPointCurrently) / Time.deltaTime;
                // For a step of 0.001 that covers 0.15 in a 0.02 s frame, the measured rate is 7.5
                // per second; with speed 10 the ratio is 10/7.5 ≈ 1.33, so the step becomes about
                // 0.00133.
                var ratio = lenghtOfPath / magnitudeToNextFloorPoint;
                _deltaPath = distance * ratio;
            }
            else
                _deltaPath = 0;
        }

        /// <summary>
        /// Finds the floor point for the current path fraction and the point the character should
        /// face, reversed for backwards nodes.
        /// </summary>
        void findFloorAndRotation()
        {
            // A position of exactly 1 stays 1 instead of wrapping to 0, so the end of the path is
            // reachable.
            float percentPos = pathPosition == 1 ? 1 : (pathPosition % 1);
            floorPosition = iTween.PointOnPath(_floorPath, percentPos);
            
            int reverse = routeData.nodes[_currentNode].backwards ? -1 : 1;

            if (percentPos - lookAheadAmount >= 0 && percentPos + lookAheadAmount <= 1)
            {
                _lookTarget = iTween.PointOnPath(_floorPath, percentPos + lookAheadAmount * reverse);
            }
            else if(percentPos + lookAheadAmount > 1)
            {
                var direction = Vector3.Normalize(iTween.PointOnPath(_floorPath, 1) - iTween.PointOnPath(_floorPath, percentPos-lookAheadAmount));
                _lookTarget = iTween.PointOnPath(_floorPath, percentPos) + direction * lookAheadAmount * reverse;
            }

            // Near the start the first frame faces along _initDir; later frames face a fixed early
            // point, or the start itself when backwards.
            if (percentPos - lookAheadAmount < 0 && pathPosition < 1)
            {
                if (!_firstLookAt)
                {
                    _lookTarget = floorPosition + _initDir * lookAheadAmount * reverse;
                    _firstLookAt = true;
                }
                else
                    _lookTarget = reverse == 1 ? iTween.PointOnPath(_floorPath, lookAheadAmount) : iTween.PointOnPath(_floorPath, 0);
            }
        }

        /// <summary>
        /// Per-frame playback: measure the distance travelled, move, update lights, handle the path
        /// end, then place and turn the character.
        /// </summary>
        public void Update()
        {
            if (_isPlaying)
            {
                // Must come before updateMovement, which picks the current node from this
                // distance.
                _character.distanceTraveled = iTween.getPartialPathLength(_floorPath, pathPosition);
                updateMovement();

                // light stuff
                if (_character.isVehicle)
                {
                    // Brake lights follow the current node's brake intensity; the headlights
                    // follow its lights setting.
                    _character.lights = routeData.nodes[_currentNode].lights;
                    if (routeData.nodes[_currentNode].brakeIntensity > 0) 
                        _character.brakingLightsOn();
                    else 
                        _character.brakingLightsOff();
                }
                
                // if looped - start over ... else stop character when path is at the end.
                if(routeData.loop)
                {
                    // Past the end of a looping route, everything restarts from node 0 with the
                    // start speed and facing.
                    if (pathPosition > 1)
                    {
                        pathPosition = 0;
                        _character.distanceTraveled = 0;

                        setCharacterInitPosAndRot();
                        if (routeData.nodes[0].backwards)
                            _character.transform.rotation = Quaternion.LookRotation(-_character.transform.forward);
                        
                        _character.speed = routeData.nodes[0].forceVehicleSpeed ? _character.transform.forward * routeData.nodes[0].forcedSpeed : _character.transform.forward * routeData.initialSpeed;
                    }
                    else if(pathPosition < 0)
                        pathPosition += 1;
                }
                else
                {
                    if (pathPosition > 1 )
                    {
                        // A non-looping route is clamped to the end and stopped, but this frame
                        // still places and turns the character.
                        pathPosition = 1;
                        stop();
                        
                        if(simMode.IsTrainingManagerMode()) // when playing from a time trigger, we need to change state of the route rendered, otherwise time trigger wont break and the asset will go towards the other path
                            _frManager.setRouteLineRendererEnabled(this, true);
                    }
                }
                    
                
                findFloorAndRotation();

                _character.move(floorPosition, routeData.nodes[_currentNode].backwards, isPlaying);
                _character.transform.LookAt(_lookTarget);

                // At the start position, a visible character is respawned through its transform
                // sync at node 0.
                if (pathPosition == 0 && _character.gameObject.activeInHierarchy)
                    _character.transformSync.Respawn(routeData.nodes[0].nodePos, _character.transform.rotation);
            }
        }
            
        /// <summary>
        /// Deserialize FreeRoute class from xml, the methods are called in the base SerializedMonoBehaviour class.
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(XmlReader reader)
        {

            // Consumes the wrapper element around the data; WriteXml writes only the inner
            // element, because the caller of an IXmlSerializable writes the wrapper.
            reader.ReadStartElement();
            XmlRootAttribute xRoot = new XmlRootAttribute("FreeRouteData");
            XmlSerializer FreeRouteSerializer = new XmlSerializer(typeof(TMFreeRouteData), xRoot);

            // Only routeData is restored here; paths and the character are rebuilt by the other
            // methods.
            routeData = (TMFreeRouteData)FreeRouteSerializer.Deserialize(reader);
            reader.ReadEndElement();
        }

        /// <summary>
        /// Serialize FreeRoute class to xml, the methods are called in the base SerializedMonoBehaviour class.
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer)
        {
            XmlRootAttribute xRoot = new XmlRootAttribute("FreeRouteData");
            XmlSerializer FreeRouteSerializer = new XmlSerializer(typeof(TMFreeRouteData), xRoot);
            FreeRouteSerializer.Serialize(writer, routeData);
        }

        /// <summary>
        /// No schema is provided, as IXmlSerializable allows.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Hiding before the reset and restoring visibility after it lets setCharacterVisible
        /// respawn the character at the start; in simulation mode a visible character is reset a
        /// second time there.
        /// </summary>
        public void play()
        {
            setCharacterVisible(false);
            resetRoute();
            setCharacterVisible(_isCharacterVisible);
            isPlaying = true;
        }
        public void stop()
        {
            // Writes the field directly, so the isPlaying setter's animator handling is skipped.
            _isPlaying = false;
            _character.stopAnimation();
        }
        public void resume()
        {
            _isPlaying = true;
        }

        public void setRoutePlay(bool value)
        {
            _isPlaying = value;
        }
        /// <summary>
        /// Puts the character back at node 0 with start speed, facing and counters cleared.
        /// </summary>
        public void resetRoute()
        {
            _character.speed = Vector3.zero;
            _character.accel = Vector3.zero;
            // Recomputes the start direction and facing; the position it sets is then overwritten
            // with the first node's position.
            setCharacterInitPosAndRot();
            _character.transform.position = routeData.nodes[0].nodePos;


            if(!simMode.IsTrainingManagerMode() && _isCharacterVisible)
                _character.transformSync.Respawn(routeData.nodes[0].nodePos, _character.transform.rotation);

            // A forced speed on the first node takes precedence over the route's initial speed.
            _character.speed = routeData.nodes[0].forceVehicleSpeed ? _character.transform.forward * routeData.nodes[0].forcedSpeed : _character.transform.forward * routeData.initialSpeed;
            if (routeData.nodes[0].backwards)
                _character.transform.LookAt(-_initDir);
            _character.distanceTraveled = 0f;
            pathPosition = 0f;
            _firstLookAt = false;
            _currentNode = 0;
        }


        /// <summary>
        /// Invokes after the node is deleted or inserted.
        /// </summary>
        public void nodeIdsReset()
        {
            // Renumbers every node to match its list index and renames it, so ids stay consecutive
            // after edits.
            for (int i = 0; i < routeData.nodes.nodeCount; i++)
            {
                routeData.nodes[i].id = i;
                routeData.nodes[i].gameObject.name = routeData.nodes[i].isPartOfLineRenderPath ? 
                                                        String.Format("tmFreeRouteNode_{0}_fromRoute_{1}", i, routeData.id) :
                                                        string.Format("InsertedNode_{0}_fromRoute_{1}", i, routeData.id);
            }
        }

        /// <summary>
        /// When the first node is removed, the node with id 1 becomes the new first and is made
        /// active before renumbering.
        /// </summary>
        public void deleteNode(FreeRouteNode node)
        {
            if (node.isTheFirst())
                routeData.nodes.Find(nodeElement => nodeElement.id == 1).isPasiveNode = false;

            routeData.nodes.Remove(node);
            nodeIdsReset();
        }

        /// <summary>
        /// Each edit in this method and in the setters below marks the node collection dirty after
        /// changing the route data.
        /// </summary>
        public void setRouteName(string name)
        {
            routeData.name = name;
            routeData.nodes.setDirty();
        }

        /// <summary>
        /// Swaps the character for the named prefab, places it again when two or more nodes exist,
        /// and in simulation mode gives it a SmartFreeRoute component if missing.
        /// </summary>
        public void setEntity(string entity)
        {
            routeData.prefab = entity;
            instantiateByName(entity);

            if (routeData.nodes.nodeCount >= 2)
                setCharacterInitPosAndRot();

            if (ObjectUtil.IsNull(_character.gameObject.GetComponent<SmartFreeRoute>()) && simMode.IsSimulationMode())
            {
                _character.gameObject.AddComponent<SmartFreeRoute>();
            }

            routeData.nodes.setDirty();
        }

        /// <summary>
        /// The node argument in these setters is an index into routeData.nodes.
        /// </summary>
        public void setLights(int node, bool value)
        {
            routeData.nodes[node].lights = value;
            routeData.nodes.setDirty();
        }

        public void setBackwards(int node, bool value)
        {
            routeData.nodes[node].backwards = value;
            routeData.nodes.setDirty();
        }

        public void setForceSpeedBool(int node, bool value)
        {
            routeData.nodes[node].forceVehicleSpeed = value;
            routeData.nodes.setDirty();
        }

        public void setForcedSpeed(int node, float value)
        {
            routeData.nodes[node].forcedSpeed = value;
            routeData.nodes.setDirty();
        }

        public void setMaxSpeed(int node, float value)
        {
            routeData.nodes[node].maxSpeed = value;
            routeData.nodes.setDirty();
        }

        public void setAcceleration(int node, float value)
        {
            routeData.nodes[node].accelerationInms2 = value;
            routeData.nodes.setDirty();
        }

        public void setBrakeIntensity(int node, float value)
        {
            routeData.nodes[node].brakeIntensity = value;
            routeData.nodes.setDirty();
        }

        public void setPassive(int node, bool value)
        {
            routeData.nodes[node].isPasiveNode = value;
            routeData.nodes.setDirty();
        }
        
        /// <summary>
        /// Updates the game LineRendere and meshCollider from real time data.
        /// </summary>
        public void routeLineRendererSet()
        {

            // Creates the route's line renderer on first use, keyed by route id in the editor
            // manager.
            if (!_frManager._lineRenderers.ContainsKey(routeData.id))
            {
                _frManager._lineRenderers[routeData.id] =_lineRenderFactory.Create();
                var go = _frManager._lineRenderers[routeData.id].gameObject;
                go.name += "_Route_" + routeData.id;
            }

            LineRenderer route = _frManager._lineRenderers[routeData.id]._unityEngineLineRender;

            route.startWidth = 1f;
            route.endWidth = 1f;

            MeshCollider collider = _frManager._lineRenderers[routeData.id]._meshCollider;
            // The line follows the floor path, not the drawn one.
            Vector3[] pathPoints = iTween.getPathPoints(_floorPath);

            route.positionCount = pathPoints.Length;
            route.SetPositions(pathPoints);
            
            // Baking the rendered line into a mesh gives the route a collider shaped like the line
            // seen through the editor camera.
            route.BakeMesh(_mesh, _frManager._cam);
            collider.sharedMesh = _mesh;
        }

        /// <summary>
        /// Returns the floor point closest to the given point; points with identical coordinates
        /// share one dictionary entry.
        /// </summary>
        private Vector3 getNearestPathPoint(Vector3 rayCastHitPoint)
        {
            var distancesToPoint = new Dictionary<Vector3, float>();
            _floorPath.ToList().ForEach(point => distancesToPoint[point] = Vector3.Magnitude(point - rayCastHitPoint));
            return distancesToPoint.Aggregate((l, r) => l.Value < r.Value ? l : r).Key;
        }

        /// <summary>
        /// Get index of neighbor nodes for the point on path.
        /// </summary>
        private Tuple <int, int> getNeighborNodeIndexes(Vector3 clickedPoint)
        {
            // Returns the indexes of the two nodes that bound the segment containing the path
            // point closest to the click.
            var nearestPoint = getNearestPathPoint(clickedPoint);

            var distPercentage = iTween.getPathPointPercent(_floorPath, nearestPoint);

            //accumulate partial percentages
            var accumulatedPercs = new List<float>();

           // Running totals of segment fractions: 0.2, 0.5, 0.3 become 0.2, 0.7, 1.0.
           float currPercSum = 0f;
           foreach (var perc in _routePartialPercents.ToList())
           {
               currPercSum += perc;
               accumulatedPercs.Add(currPercSum);
           }

            
            int nodeIndex1 = -1;
            int nodeIndex2 = -1;

            // check the first interval [0, 1)
            if (distPercentage >= 0 & distPercentage <= accumulatedPercs.ElementAt(0))
            {
                nodeIndex1 = 1;
                nodeIndex2 = 2;
            }
            else
            {
                // check the rest of the intervals [i-1.5, i-0.5)
                for (int i = 0; i < accumulatedPercs.Count() - 1; i++)
                {
                    if (accumulatedPercs.ElementAt(i) < distPercentage & distPercentage <= accumulatedPercs.ElementAt(i + 1))
                    {
                        //insert in i+1 place
                        nodeIndex1 = i + 2;
                        nodeIndex2 = i + 3;
                        break;
                    }
                }
            }

            if (nodeIndex1 == -1 || nodeIndex2 == -1)
                Debug.LogError("Neighbor index find in path error");

            // When no interval matched, both values are -1 here, so the result is (-2, -2).
            return new Tuple<int, int>(nodeIndex1 - 1, nodeIndex2 - 1);
        }

        /// <summary>
        /// Logs, at error level, the path fraction on the control path of the floor point nearest
        /// the given point.
        /// </summary>
        public void debugLogNearestPointAndPercentage(Vector3 point)
        {
            var nearestPoint = getNearestPathPoint(point);
            Debug.LogError(String.Format("{0}", iTween.getPathPointPercent(routeData.controlPath, nearestPoint)));
        }

        /// <summary>
        /// Adds a passive node on the floor path between the two nodes around the clicked point,
        /// copying settings from the node before it.
        /// </summary>
        public void insertNodeInPoint(Vector3 clickedPoint)
        {
            if (!editionStatus)
                return;

            var neighborNodes = getNeighborNodeIndexes(clickedPoint);

            // The second neighbour index is the insertion point, so the new node lands between the
            // two neighbours.
            var nodeIndex = neighborNodes.Item2;
            var routeId = routeData.id;

            var point = getNearestPathPoint(clickedPoint);

            FreeRouteNode routeNode = _nodeFactory.Create(point, nodeIndex, routeId);

            routeNode.transform.position = point; 
            routeNode.isPasiveNode = true;

            if(routeData.nodes.nodeCount == 2)
                setCharacterInitPosAndRot();

            // The source node is found by the new node's id minus one in the list.
            routeNode.clone(routeData.nodes[routeNode.id - 1], point);

            // Marks the node as inserted, so nodeIdsReset names it with the InsertedNode prefix.
            routeNode.isPartOfLineRenderPath = false;
            routeData.nodes.Insert(neighborNodes.Item2, routeNode);
            nodeIdsReset();
        }
        
        /// <summary>
        /// Sets free route invisible (runtime only).
        /// When set visible, (back to runtime from VR) - needs to be respawned on the first node and lookat target needs to be found.
        /// </summary>
        /// <param name="visible"></param>
        public void setCharacterVisible(bool visible)
        {
            // In simulation mode, showing the character at the start while not playing resets it
            // and detaches it from any parent; hiding moves it to the runtime disabled pool. In
            // Training Manager mode only its active state changes.
            if (!simMode.IsTrainingManagerMode()) {
                if (visible)
                {
                    if (pathPosition == 0 & !_isPlaying)
                    {
                        resetRoute();
                    }
                    if(ObjectUtil.IsNotNull(_character.transform.parent))
                        _character.transform.parent = null;
                }
                else
                {
                    _frRuntimeManager.AddToDisabledEntitiesPool(_character.transform);
                }
            }
            else
                _character.gameObject.SetActive(visible);
        }
    }
}
