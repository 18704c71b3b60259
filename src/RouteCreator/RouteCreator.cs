/*
 * Handles left clicks on a route's line to insert a node there, and runs the free routes at
 * runtime. Routes live in an ordered dictionary of FreeRouteController, read both by route name
 * and by position. Per-route arrays use the same position. Update steps the playing controllers
 * and then, once both the user vehicle and the route entities are ready, refreshes cached poses
 * for distance and bearing queries. Setters take km/h and store m/s. While
 * _waitForMainThreadMethod is set, setters queue themselves instead of running. The perimeter
 * arrays are built by distanceToUserVehicleSettings when both ready flags turn true, and they must
 * exist before keepVariablesUpdated or any distance query runs.
 */
using System;
using UnityEngine;
using Zenject;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using TellaDor.Services.TrainingManager;
using VehicleDynamics;
using MojoSharp.Machine;
using CommonGenius.Collections;
namespace RouteCreator
{
	/// <summary>
	/// Clickable line for one route. A left click inserts a node into that route at the point where
	/// the pointer press raycast hit.
	/// </summary>
	public class FreeRouteLineRenderer : MonoBehaviour, IPointerClickHandler , IEventSystemHandler
	{
		/// <summary>
		/// Supplied by Zenject injection. It resolves route ids to controllers and performs the
		/// node insertion.
		/// </summary>
		[Inject]
		private TrainingManagerEditorFreeRouteManager _frManager;
		[SerializeField]
		public LineRenderer _unityEngineLineRender;
		[SerializeField]
		public MeshCollider _meshCollider;
		/// <summary>
		/// Other mouse buttons are ignored. For a left click, the route id comes from the game
		/// object's name and the press position from the event data.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData)
		{
		    if(eventData.button != PointerEventData.InputButton.Left)
			    return;
		    // Takes the fourth underscore-separated part of the object name as the route id, so a
		    // name like "Route_line_x_7" gives 7. Int32.Parse throws FormatException if that part
		    // is not numeric. The array index throws if the name has fewer than four parts.
		    int x = Int32.Parse((gameObject.name.Split('_'))[3]);
            // pointerPressRaycast.worldPosition is where the press ray hit this object.
            // getFrcFromRouteId returns null when no route has that id.
            _frManager.insertNodeInPoint(_frManager.getFrcFromRouteId(x), eventData.pointerPressRaycast.worldPosition);
		}
		/// <summary>
		/// Empty Zenject factory subclass. All creation behaviour comes from the base
		/// Factory&lt;FreeRouteLineRenderer&gt;.
		/// </summary>
		public class FreeRouteLineRendererFactory : Factory<FreeRouteLineRenderer>
		{

		}
	}
	public partial class FreeRouteRuntimeManager : MonoBehaviour
	{
		/// <summary>
		/// Injected service that supplies the main (user) vehicle and its ready notification.
		/// </summary>
		[Inject]
		private IVehicleService _vehicleService;
		private bool _startFreeRoutes = false;
		/// <summary>
		/// Used for lookup by route id and to size the per-route arrays. Those arrays are then
		/// filled by indexing _freeRoutes by position, so this list and _freeRoutes must hold the
		/// same number of routes in the same order.
		/// </summary>
		public List<FreeRouteController> _freeRoutesList;
		/// <summary>
		/// Keyed by route name, also indexable by insertion position. That position is the index
		/// into _updatedValues and the perimeter arrays, found through getRouteIndex.
		/// </summary>
		public CommonGenius.Collections.OrderedDictionary<string, FreeRouteController> _freeRoutes;
		public Dictionary<string, TMFreeRouteData> _initSettings;
		private VehicleMeshDescriptor _vMeshDescriptor;
		private Transform _userVehicleTransform;
		/// <summary>
		/// Cumulative bearing, in degrees, at each user-vehicle perimeter point. Rebuilt on every
		/// setVehiclesPerimeter call from the same mesh, so it is shared by all routes.
		/// </summary>
		private float[] _userVehiclePerimenterAngles ;
		/// <summary>
		/// Twenty points on the user vehicle's horizontal outline, in its local X/Z.
		/// </summary>
		private Vector3[] _userVehiclePerimenterLocalPoints;
		/// <summary>
		/// Per route: twenty outline points for a vehicle character, or a single zero point (its
		/// centre) for anything else.
		/// </summary>
		private Vector3[][] _frcharacterPerimeterLocalPoints;
		/// <summary>
		/// Per route pose cache, rewritten every frame by keepVariablesUpdated and read by the
		/// bearing and distance queries.
		/// </summary>
		private UpdatedValues[] _updatedValues;

		/// <summary>
		/// Per route, the user vehicle's and the route entity's axes, mesh centres and each one's
		/// centre seen from the other.
		/// </summary>
		private struct UpdatedValues
		{
			public Vector3 uvForward, uvUp, uvRight, frEForward, frEUp, frERight;
			public Vector3 userVehicleMeshCentre, frEntityMeshCentre, inverseTransformPointUV, inverseTransformPointFRE;

			/// <summary>
			/// uv returns the user vehicle's centre in the entity's local space. Any other value
			/// returns the entity's reference point in the user vehicle's local space.
			/// </summary>
			public Vector3 inverseTransformPoint(TargetType target)
			{
				return target == TargetType.uv ? inverseTransformPointUV : inverseTransformPointFRE;
			}
		}
		/// <summary>
		/// Per route cumulative perimeter bearings. There are twenty entries for vehicle
		/// characters; for others only entry 0, set to 0, is used.
		/// </summary>
		private float[][] _frcharacterPerimeterAngles;
		private  bool[] _isCharacterVehicleType;
		private float _distanceToUserVehicle;
		private bool _userVehicleReady = false;
		/// <summary>
		/// Shared height at which both outlines are placed. getDistanceToUserVehicle sets it and
		/// keepVariablesUpdated reads it, so it stays 0 until the first distance query.
		/// </summary>
		private float _averageVehicleHeight;
        private bool _frEntityReady = false;
        /// <summary>
        /// Copy of both ready flags, taken in Update just before keepVariablesUpdated so that
        /// method runs only after the arrays exist.
        /// </summary>
        private bool _vehiclesReady = false;
		[HideInInspector]
		public bool _waitForMainThreadMethod = false;
		[HideInInspector]
		public bool _hasCollided = false;
		[HideInInspector]
		public int groundLayerMask;
		public FreeRoute mojoHandlerRef;
		/// <summary>
		/// Each entry pairs a setter with the object[] { routeName, value } it was called with.
		/// </summary>
		public Queue<Tuple<Action<string,object>,object[]>> _delayedInvokeMethodList;
		public bool startFreeRoutes
		{
			get
			{
				return _startFreeRoutes;
			}
			set
			{
				_startFreeRoutes = value;
			}
		}
		/// <summary>
		/// Whichever ready flag is set true second triggers distanceToUserVehicleSettings. Setting
		/// either flag true again while the other is true rebuilds all per-route arrays.
		/// </summary>
		public bool userVehicleReady
		{
			get
			{
				return _userVehicleReady;
			}
			set
			{
				_userVehicleReady = value;
				if(userVehicleReady && frEntityReady)
					distanceToUserVehicleSettings();
			}
		}
        /// <summary>
        /// Same trigger as userVehicleReady: the per-route arrays are rebuilt whenever this is set
        /// while both flags are true.
        /// </summary>
        public bool frEntityReady
        {
			get
			{
				return  _frEntityReady;
			}
			set
			{
				_frEntityReady = value;
				if(userVehicleReady && frEntityReady)
					distanceToUserVehicleSettings();
			}
		}
        private void Start()
        {
            // Start replaces any existing dictionary with an empty one, so routes must be added
            // after Start has run.
            _freeRoutes = new CommonGenius.Collections.OrderedDictionary<string,FreeRouteController>();
			// Each mask has one bit at the layer's index. NameToLayer returns -1 for an unknown
			// name, and C# masks the shift count to its low five bits, so that case sets bit 31.
			int aspaltLayermask = 1 << LayerMask.NameToLayer("P_Ground");
			int sandLayermask 	= 1 << LayerMask.NameToLayer("P_SandTerrain");
			int terrainLayerMask 	 = 1 << LayerMask.NameToLayer("P_GroundTerrain");
			// Terrain, asphalt and sand layers are all included in this union.
			groundLayerMask =terrainLayerMask | aspaltLayermask | sandLayermask;
			_delayedInvokeMethodList = new Queue<Tuple<Action<string, object>, object[]>>();
            // The descriptor and transform are assigned before userVehicleReady. Its setter may
            // immediately build the perimeters, which read _vMeshDescriptor.
            _vehicleService.SubscribeVehicleReady(new Action(() => {
				_vMeshDescriptor = _vehicleService.MainVehicle.GetComponentInVehicle<VehicleMeshDescriptor>();
				_userVehicleTransform = _vehicleService.MainVehicle.Model3D.transform;
				userVehicleReady = true;
				}));
            // Inactive holder object. Transforms parented to it through AddToDisabledEntitiesPool
            // are hidden with it.
            disabledEntitiesPool = new GameObject("FreeRouteEntityPool");
            disabledEntitiesPool.transform.position = new Vector3(5000f,5000f,5000f);
            disabledEntitiesPool.SetActive(false);
		}
		/// <summary>
		/// World position of the pool holder, fixed in Start.
		/// </summary>
		public Vector3 poolPos
		{
			get
			{
				return disabledEntitiesPool.transform.position;
			}
		}
		public void AddToDisabledEntitiesPool(Transform transf)
		{
			TransformUtils.AddChildAndResetItsLocalPositionAndRotation(disabledEntitiesPool.transform,transf);
		}
		/// <summary>
		/// Position of the route in the ordered dictionary, which serves as the index into the
		/// per-route arrays.
		/// </summary>
		private int getRouteIndex(string routeName)
		{
			return _freeRoutes.IndexOfKey(routeName);
		}
		/// <summary>
		/// Controllers move first, and the cached poses are refreshed afterwards, so queries later
		/// in the frame see this frame's positions.
		/// </summary>
		private void Update()
        {
            foreach (KeyValuePair<string, FreeRouteController> kv in _freeRoutes)
            {
                if (kv.Value.isPlaying)
                {
                    kv.Value.Update();
                }
            }
            _vehiclesReady = userVehicleReady && frEntityReady;
            keepVariablesUpdated();
        }
        public void setAllFreeRoutesReady()
        {
            foreach (KeyValuePair<string, FreeRouteController> kv in _freeRoutes)
            {
                if (!kv.Value.editionStatus)
                    kv.Value.editionStatus = false;
            }
            // Every route is played, whatever its edition status.
            foreach (KeyValuePair<string, FreeRouteController> kv in _freeRoutes)
            {
                kv.Value.play();
            }
        }
        /// <summary>
        /// Clears the manager-wide collision flag, so it then reflects the route most recently
        /// played or reset.
        /// </summary>
        public void playRoute(string routeName)
        {
            _freeRoutes[routeName].play();
            _hasCollided = false;
        }
        public void stopRoute(string routeName)
        {
            _freeRoutes[routeName].stop();
        }
        public void resumeRoute(string routeName)
        {
            _freeRoutes[routeName].resume();
        }
		/// <summary>
		/// Finds the first route whose character uses this transform. With no match, FirstOrDefault
		/// yields a default pair whose Value is null, and nothing is stopped.
		/// </summary>
		public void StopRouteOnHit(Transform character)
		{
			FreeRouteController stopRouteController = _freeRoutes.FirstOrDefault(route => route.Value._character.transform == character).Value;
			if(ObjectUtil.IsNotNull(stopRouteController))
				stopRouteController.stop();
		}
        public string getEntitiy(string routeName)
        {
            // Returns the prefab name stored in the route data.
            return _freeRoutes[routeName].routeData.prefab;
        }
        public void setEntity(string routeName, string prefabName)
        {
            _freeRoutes[routeName].setEntity(prefabName);
        }
        public float getInitialSpeed(string routeName)
        {
            // Stored in m/s and returned in km/h, so 10 m/s gives 36.
            return (_freeRoutes[routeName].routeData.initialSpeed) * 3.6f;
        }
        public void setInititalSpeed(string routeName, float initSpeed)
        {
            // Takes km/h and stores m/s, so 36 gives 10.
            _freeRoutes[routeName].routeData.initialSpeed = initSpeed * (1 / 3.6f);
        }
        public bool isPlaying(string routeName)
        {
            return _freeRoutes[routeName].isPlaying;
        }
        public bool getLoop(string routeName)
        {
            return _freeRoutes[routeName].routeData.loop;
        }
        public void setLoop(string routeName, bool loop)
        {
            _freeRoutes[routeName].routeData.loop = loop;
        }
        public void resetRoute(string routeName)
        {
            // The value read here is not used; the reset itself happens inside the controller.
            int currentNode = _freeRoutes[routeName]._currentNode;
            _freeRoutes[routeName].resetRoute();
            _hasCollided = false;
        }
		public FreeRouteController getFrcFromRouteId(int routeId)
        {
            // Linear search of _freeRoutesList by data id. List.Find returns null when no route
            // matches.
            return _freeRoutesList.Find(x => x.routeData.id == routeId);
        }
        /// <summary>
        /// Called by every setter before it edits the current node. Each later node is cloned from
        /// the node before it, with its own position passed in. Because the loop runs upward, node
        /// i-1 has already been cloned when node i reads it, so what clone carries over spreads
        /// from currentNode to the last node. For example, with nodes 0–4 and currentNode 1, nodes
        /// 2, 3 and 4 all end up built from node 1 as it was before the edit.
        /// </summary>
        public void setNextNodesAsPrevious(string routeName, int currentNode)
        {
            for (int i = (currentNode + 1); i < _freeRoutes[routeName].routeData.nodes.nodeCount; i++)
            {
                Vector3 prevNodePos = _freeRoutes[routeName].routeData.nodes[i].nodePos;
                _freeRoutes[routeName].routeData.nodes[i].clone(_freeRoutes[routeName].routeData.nodes[i - 1], prevNodePos);
            }
        }


        /// <summary>
        /// All setters follow this pattern: queue and return while _waitForMainThreadMethod is
        /// true; otherwise spread the current node over later nodes, then set the field on the
        /// current node.
        /// </summary>
        public void setRouteLights(string routeName, object lights)
        {
            if (_waitForMainThreadMethod)
            {
                object[] param = { routeName, lights };
                _delayedInvokeMethodList.Enqueue(new Tuple<Action<string, object>,object[]>(setRouteLights,param));
                return;
            }
            int currentNode = _freeRoutes[routeName]._currentNode;

            setNextNodesAsPrevious(routeName, currentNode);

            // Convert.ToBoolean accepts a bool, a number (nonzero is true) or the strings
            // "True"/"False". Any other string throws FormatException.
            _freeRoutes[routeName].routeData.nodes[currentNode].lights = Convert.ToBoolean(lights);
        }
        /// <summary>
        /// DynamicInvoke binds the arguments at run time. An exception thrown by the target is
        /// wrapped in TargetInvocationException.
        /// </summary>
        public void invokeMethod(Delegate method, params object[] args)
        {
            method.DynamicInvoke(args);
        }

        public void setRouteBackwards(string routeName, object backwards)
        {
            if (_waitForMainThreadMethod)
            {
                object[] param = { routeName, backwards };
                _delayedInvokeMethodList.Enqueue(new Tuple<Action<string, object>,object[]>(setRouteBackwards,param));
                return;
            }
            int currentNode = _freeRoutes[routeName]._currentNode;
            setNextNodesAsPrevious(routeName, currentNode);
            _freeRoutes[routeName].routeData.nodes[currentNode].backwards = Convert.ToBoolean(backwards);
            
        }
        /// <summary>
        /// Besides setting the flag, it marks a stopped route as playing by assigning isPlaying
        /// directly rather than calling play().
        /// </summary>
        public void setRouteIsForcedSpeed(string routeName, object isFporcedSpeed)
        {
            if (_waitForMainThreadMethod)
            {
                object[] param = { routeName, isFporcedSpeed };
                _delayedInvokeMethodList.Enqueue(new Tuple<Action<string, object>,object[]>(setRouteIsForcedSpeed,param));
                return;
            }
            int currentNode = _freeRoutes[routeName]._currentNode;
            setNextNodesAsPrevious(routeName, currentNode);
            _freeRoutes[routeName].routeData.nodes[currentNode].forceVehicleSpeed = Convert.ToBoolean(isFporcedSpeed);
            if (!_freeRoutes[routeName].isPlaying)
            {
                _freeRoutes[routeName].isPlaying = true;
            }
        }

        /// <summary>
        /// Turns forced speed on and converts the value from km/h to m/s, so 54 gives 15. A stopped
        /// route is marked playing, as in setRouteIsForcedSpeed.
        /// </summary>
        public void setRouteToForcedSpeed(string routeName, object speed)
        {
            if (_waitForMainThreadMethod)
            {
                object[] param = { routeName, speed};
                _delayedInvokeMethodList.Enqueue(new Tuple<Action<string, object>, object[]>(setRouteToForcedSpeed, param));
                return;
            }
            int currentNode = _freeRoutes[routeName]._currentNode;
            setNextNodesAsPrevious(routeName, currentNode);
            _freeRoutes[routeName].routeData.nodes[currentNode].forceVehicleSpeed = true;
            float forcedSpeed = Convert.ToSingle(speed) / 3.6f;
            _freeRoutes[routeName].routeData.nodes[currentNode].forcedSpeed = forcedSpeed;
            if(!_freeRoutes[routeName].isPlaying)
            {
                _freeRoutes[routeName].isPlaying = true;
            }
        }

        /// <summary>
        /// Converts the km/h value to m/s before storing it on the current node.
        /// </summary>
        public void setRouteMaxSpeed(string routeName, object speed)
        {
            if (_waitForMainThreadMethod)
            {
                object[] param = { routeName, speed };
                _delayedInvokeMethodList.Enqueue(new Tuple<Action<string, object>,object[]>(setRouteMaxSpeed,param));
                return;
            }
            int currentNode = _freeRoutes[routeName]._currentNode;
            setNextNodesAsPrevious(routeName, currentNode);
            float maxSpeed = Convert.ToSingle(speed) / 3.6f;
            _freeRoutes[routeName].routeData.nodes[currentNode].maxSpeed = maxSpeed;
        }
        /// <summary>
        /// Stores the acceleration unconverted, and marks a stopped route as playing.
        /// </summary>
        public void setRouteAcceleration(string routeName, object accel)
        {
            if (_waitForMainThreadMethod)
            {
                object[] param = { routeName, accel };
                _delayedInvokeMethodList.Enqueue(new Tuple<Action<string, object>,object[]>(setRouteAcceleration,param));
                return;
            }
            int currentNode = _freeRoutes[routeName]._currentNode;
            setNextNodesAsPrevious(routeName, currentNode);
            _freeRoutes[routeName].routeData.nodes[currentNode].accelerationInms2 = Convert.ToSingle(accel);
            if (!_freeRoutes[routeName].isPlaying)
            {
                _freeRoutes[routeName].isPlaying = true;
            }
        }
        /// <summary>
        /// Stores the brake intensity unconverted on the current node.
        /// </summary>
        public void setRouteBrakeIntensity(string routeName, object brakeIntensity)
        {
            if (_waitForMainThreadMethod)
            {
                object[] param = { routeName, brakeIntensity };
                _delayedInvokeMethodList.Enqueue(new Tuple<Action<string, object>,object[]>(setRouteBrakeIntensity,param));
                return;
            }
            int currentNode = _freeRoutes[routeName]._currentNode;
            setNextNodesAsPrevious(routeName, currentNode);
            _freeRoutes[routeName].routeData.nodes[currentNode].brakeIntensity = Convert.ToSingle(brakeIntensity);
        }
        
        /// <summary>
        /// The node getters below read from whichever node the controller is currently on.
        /// </summary>
        public bool getEntityLights(string routeName)
        {
            int curretnNode = _freeRoutes[routeName]._currentNode;
            return _freeRoutes[routeName].routeData.nodes[curretnNode].lights;
        }
        public bool getEntityBackwards(string routeName)
        {
            int curretnNode = _freeRoutes[routeName]._currentNode;
            return _freeRoutes[routeName].routeData.nodes[curretnNode].backwards;
        }
        public bool getEntityIsForcedSpeed(string routeName)
        {
            int curretnNode = _freeRoutes[routeName]._currentNode;
            return _freeRoutes[routeName].routeData.nodes[curretnNode].forceVehicleSpeed;
        }
        public float getEntitySpeed(string routeName)
        {
            // Character speed in m/s converted to km/h and rounded to one decimal, so 13.89 m/s
            // gives 50.0.
            var speed = (float)Math.Round(_freeRoutes[routeName]._character.speed.magnitude * 3.6f, 1);
            return speed;
        }
        public float getEntityMaxSpeed(string routeName)
        {
            int curretnNode = _freeRoutes[routeName]._currentNode;
            // Stored m/s converted back to km/h.
            return _freeRoutes[routeName].routeData.nodes[curretnNode].maxSpeed * 3.6f;
        }
        public float getEntityAccel(string routeName)
        {
			// Rounds the magnitude to one decimal, then multiplies by the character's accelSign. A
			// magnitude of 2.46 with sign -1 gives -2.5.
			double accel = Math.Round(_freeRoutes[routeName]._character.accel.magnitude,1);
			float signedAccel = _freeRoutes[routeName]._character.accelSign * (float)accel;	
						
            return signedAccel;
		}
        public float getEntityBrakeIntensity(string routeName)
        {
            int curretnNode = _freeRoutes[routeName]._currentNode;
            return _freeRoutes[routeName].routeData.nodes[curretnNode].brakeIntensity;
        }
        public bool getEntityIsPasive(string routeName)
        {
            int curretnNode = _freeRoutes[routeName]._currentNode;
            return _freeRoutes[routeName].routeData.nodes[curretnNode].isPasiveNode;
        }
        /// <summary>
        /// Restores the route data from whatever createInitDataStruct captured, normally through
        /// storeInitSettingsForAllRoutes.
        /// </summary>
        public void resetRouteToSavedSettings(string routeName)
        {
            _freeRoutes[routeName].routeData.resetToInitValues();
        }
        
        public void storeInitSettingsForAllRoutes()
        {
            // ToList copies the values first, then createInitDataStruct is called on each route's
            // data.
            _freeRoutes.Values.ToList().ForEach((FreeRouteController route) => {
                route.routeData.createInitDataStruct();
            });

        }
        //Comprueba si el personaje ha chocado contra un objeto
        //Se debe utilizar durante las rutas estáticas
        public bool getEntityHasCollided(string routeName)
        {
            return _hasCollided;
        }

        public delegate void resetEntityColliderStack();
		public resetEntityColliderStack resetColliderStack;

        GameObject disabledEntitiesPool;
        /// <summary>
        /// Changes the character's visibility and records the new state on the controller.
        /// </summary>
        public void Enable(string routeName, bool enable){
            _freeRoutes[routeName].setCharacterVisible(enable);
            _freeRoutes[routeName]._isCharacterVisible=enable;
        }

        /// <summary>
        /// Runs from the ready-flag setters. It sizes every per-route array from
        /// _freeRoutesList.Count and fills slot i from _freeRoutes[i]. Vehicle characters get
        /// twenty perimeter slots; others get one, for the centre.
        /// </summary>
        private void distanceToUserVehicleSettings()
        {
            _updatedValues = new UpdatedValues[_freeRoutesList.Count];
            _isCharacterVehicleType = new bool[_freeRoutesList.Count];
            _frcharacterPerimeterLocalPoints = new Vector3[_freeRoutesList.Count][];
            _frcharacterPerimeterAngles = new float[_freeRoutesList.Count][];
            for(int i= 0;i< _freeRoutesList.Count; i++)
            {
                _isCharacterVehicleType[i] = _freeRoutes[i]._character.isVehicle;
                if(_isCharacterVehicleType[i])
                {
                    _frcharacterPerimeterLocalPoints[i] = new Vector3[20];
                    _frcharacterPerimeterAngles[i] = new float[20];
                }else
                {
                    _frcharacterPerimeterLocalPoints[i] = new Vector3[1]; // se le pone solo el centro
                    _frcharacterPerimeterAngles[i] = new float[1];
                }
                // Passes the route name so setVehiclesPerimeter can map it back to the same index
                // i through getRouteIndex.
                setVehiclesPerimeter(_freeRoutes[i].routeData.name);
			}
        }
       /// <summary>
       /// The user-vehicle points are assigned before its angles are computed, because
       /// horizontalPerimeterAngles reads the stored points rather than taking them as an argument.
       /// The same order holds for the entity arrays.
       /// </summary>
       void setVehiclesPerimeter(string routeName)
        {
            int index = getRouteIndex(routeName);
            _userVehiclePerimenterLocalPoints = horizontalPerimeterPoints(TargetType.uv,routeName);
            _userVehiclePerimenterAngles = horizontalPerimeterAngles(TargetType.uv,routeName);

            if(_isCharacterVehicleType[getRouteIndex(routeName)])
            {
                _frcharacterPerimeterLocalPoints[index] = horizontalPerimeterPoints(TargetType.FrEntity,routeName);
                _frcharacterPerimeterAngles[index] = horizontalPerimeterAngles(TargetType.FrEntity,routeName);
            }else {
                // A non-vehicle keeps a single zero point with bearing 0, so distance queries
                // measure from its centre.
                _frcharacterPerimeterLocalPoints[index][0] = Vector3.zero;
                _frcharacterPerimeterAngles[index][0] = 0;
            }
				
        }
        /// <summary>
        /// Builds twenty points on the outline of the mesh's half-size box in local X/Z. They run
        /// from the front centre round the left side, across the back and up the right. That order
        /// matches gethorizontalAngle, which gives 0–180 on the left and 180–360 on the right. With
        /// extents (1, _, 2), points 0, 5, 10 and 15 are (0,0,2), (-1,0,0), (0,0,-2) and (1,0,0).
        /// </summary>
        private Vector3[] horizontalPerimeterPoints(TargetType targetType, string routeName)
        {
            // For an entity with no route name, it logs and returns one zero point instead of
            // twenty.
            if (targetType == TargetType.FrEntity && string.IsNullOrEmpty(routeName))
            {
                Debug.LogError("Horizontal perimeter called without specifying the route name. Need route name to know the character's perimeter points");
                return new Vector3[1];
            }   
            int pointsNum = 20;
            Vector3[] points = new Vector3[pointsNum];
            // The user vehicle's size comes from its shared mesh bounds; a route entity's from the
            // character's meshExtents.
            Vector3 meshSize = targetType == TargetType.uv? _vMeshDescriptor.mainSkinnedMesh.sharedMesh.bounds.extents : _freeRoutes[routeName]._character.meshExtents;
            Transform transf = targetType == TargetType.uv? _vehicleService.MainVehicle.Model3D.transform: _freeRoutes[routeName]._character.transform;
            float widthRatio = 1f;
            float lengthRatio = 1f;
            float height = 0;
            
           

            points[0] = new Vector3(0, height, meshSize.z * lengthRatio); //delante
            points[1] = new Vector3(meshSize.x * -widthRatio / 2, height, meshSize.z * lengthRatio); 
            points[2] = new Vector3(meshSize.x * -widthRatio, height, meshSize.z * lengthRatio);
            points[3] = new Vector3(meshSize.x * -widthRatio, height, meshSize.z * lengthRatio * 2 / 3);
            points[4] = new Vector3(meshSize.x * -widthRatio, height, meshSize.z * lengthRatio * 1 / 3);
            points[5] = new Vector3(meshSize.x * -widthRatio, height, 0);//izquierda
            points[6] = new Vector3(meshSize.x * -widthRatio, height, meshSize.z * lengthRatio * -1 / 3);
            points[7] = new Vector3(meshSize.x * -widthRatio, height, meshSize.z * lengthRatio * -2 / 3);
            points[8] = new Vector3(meshSize.x * -widthRatio, height, meshSize.z * -lengthRatio);
            points[9] = new Vector3(meshSize.x * -widthRatio / 2, height, meshSize.z * -lengthRatio);
            points[10] = new Vector3(0, height, meshSize.z * -lengthRatio); //detrás
            points[11] = new Vector3(meshSize.x * widthRatio / 2, height, meshSize.z * -lengthRatio);
            points[12] = new Vector3(meshSize.x, height, meshSize.z * -lengthRatio);
            points[13] = new Vector3(meshSize.x, height, meshSize.z * lengthRatio * -2 / 3); //derecha
            points[14] = new Vector3(meshSize.x, height, meshSize.z * lengthRatio * -1 / 3);
            points[15] = new Vector3(meshSize.x, height, 0);
            points[16] = new Vector3(meshSize.x, height, meshSize.z * lengthRatio * 1 / 3);
            points[17] = new Vector3(meshSize.x, height, meshSize.z * lengthRatio * 2 / 3);
            points[18] = new Vector3(meshSize.x, height, meshSize.z * lengthRatio);
            points[19] = new Vector3(meshSize.x / 2, height, meshSize.z * lengthRatio);

            return points;
        }
        /// <summary>
        /// Cumulative angle swept from the centre between consecutive points. Entry i holds the
        /// bearing of point i+1, and the last entry closes back to point 0, about 360 for an
        /// outline around the origin. With extents (1, _, 2), the first two entries are about 14.04
        /// and 26.57 degrees.
        /// </summary>
        private float[] horizontalPerimeterAngles(TargetType targetType, string routeName)
        {
            float[] angles = new float[20];
            Vector3[] points = targetType == TargetType.uv? _userVehiclePerimenterLocalPoints : _frcharacterPerimeterLocalPoints[getRouteIndex(routeName)];
            Vector3 p1;
            Vector3 p2;
            float angle = 0;
            for (int i = 0;i <= points.Length-2;i++) // no se mide el ultimo porque el primer valor siernpre corresponde al frente y se deja para el final.
            {
                p1 = points[i];
                p2 = points[i+1];
               
                    angle = angle + Vector3.Angle(p1,p2);
                    angles[i] = angle;
                    
            }
            // The wrap from the last point to the front point is added last, so the front point's
            // bearing sits at the end of the array.
            p1 = points[points.Length-1];
            p2 = points[0];
            angle = angle + Vector3.Angle(p1,p2);
            
            angles[points.Length-1] = angle;
            return angles;
        }
        /// <summary>
        /// Bearing of the other body as seen from the target. The direction between mesh centres is
        /// projected onto the target's horizontal plane, its angle to forward (0–180) is measured,
        /// and that angle is kept when the other body is on the left (negative local x) or else
        /// mirrored to 360 minus it. Something directly to the right gives 270. A local x of
        /// exactly 0 takes the mirrored branch, so dead ahead gives 360.
        /// </summary>
        private float gethorizontalAngle(TargetType targetType, string routeName)
        {
            if (targetType == TargetType.FrEntity && string.IsNullOrEmpty(routeName))
            {
                Debug.LogError("gethorizontalAngle called without specifying the route name. Need route name to know the character's perimeter points");
                return 0;
            }
            float where = 0;
            Vector3 p1, p2, d;
            var index = getRouteIndex(routeName);
            UpdatedValues valuetesData = _updatedValues[index];
            if (targetType == TargetType.uv)
            {
                p1 = valuetesData.userVehicleMeshCentre;
                p2 = valuetesData.frEntityMeshCentre;
                
            }else
            {
                p1 = valuetesData.frEntityMeshCentre;
                p2 = valuetesData.userVehicleMeshCentre;
            }
            d = p2 - p1;
            Vector3 vehicleUp = targetType == TargetType.uv ? valuetesData.uvUp : valuetesData.frEUp;
            Vector3 vForward = targetType == TargetType.uv ? valuetesData.uvForward : valuetesData.frEForward;
            // Subtracts the component along the target's up axis, so slopes and roll do not affect
            // the bearing.
            Vector3 projectionOnVehiclePlane = d - Vector3.Dot(d, vehicleUp) * vehicleUp;
            where = Vector3.Angle(vForward, projectionOnVehiclePlane);
            
            where = Math.Sign(valuetesData.inverseTransformPoint(targetType == TargetType.uv? TargetType.FrEntity : TargetType.uv).x) == -1 ? where : 360 - where;
            return where;
        }
        /// <summary>
        /// Debug drawing of both outlines as 0.1-radius spheres at the shared average height. The
        /// nearest point to the other body is white and the rest green. Gizmos calls only draw from
        /// inside a gizmo callback.
        /// </summary>
        void drawEntitiesPerimeterPoints()
        {
            foreach (KeyValuePair<string, FreeRouteController> kv in _freeRoutes)
            {
                int i = 0;
                int nearestUVPoint = getNearestPoint(TargetType.uv,kv.Key);
                int nearestFrePoint = getNearestPoint(TargetType.FrEntity,kv.Key);
                UpdatedValues valuetesData = _updatedValues[getRouteIndex(kv.Key)];
                float averageMeshtHeight = (valuetesData.userVehicleMeshCentre.y + valuetesData.frEntityMeshCentre.y) / 2;
                foreach (Vector3 point in _userVehiclePerimenterLocalPoints)
                {
                    if (nearestUVPoint != i){
                        Gizmos.color = Color.green;
                    }else
                    {
                        Gizmos.color = Color.white;
                    }
                    Gizmos.DrawSphere(new Vector3(valuetesData.userVehicleMeshCentre.x, averageMeshtHeight, valuetesData.userVehicleMeshCentre.z)
                                    + (valuetesData.uvForward) * point.z
                                    + (valuetesData.uvRight) * point.x,0.1f);
                    i++;
                }
                i = 0;
                foreach (Vector3 point in _frcharacterPerimeterLocalPoints[getRouteIndex(kv.Key)])
                {
                    if (nearestFrePoint != i){
                        Gizmos.color = Color.green;
                    }else
                    {
                        Gizmos.color = Color.white;
                    }
                    Gizmos.DrawSphere(new Vector3(valuetesData.frEntityMeshCentre.x,averageMeshtHeight,valuetesData.frEntityMeshCentre.z)
                                        + (_freeRoutes[getRouteIndex(kv.Key)]._character.transform.forward ) * point.z
                                        + (_freeRoutes[getRouteIndex(kv.Key)]._character.transform.right) * point.x,0.1f);
                    i++;

                }
            }
        }
        /// <summary>
        /// Index of the perimeter point facing the other body. A non-vehicle entity always gives 0,
        /// its single centre.
        /// </summary>
        int getNearestPoint(TargetType targetType,string routeName)
        {
            if(targetType == TargetType.FrEntity && string.IsNullOrEmpty(routeName))
                {
                    Debug.LogError("gethorizontalAngle called without specifying the route name. Need route name to know the character's perimeter points");
                    return 0;
                }
            if(targetType == TargetType.FrEntity && !_isCharacterVehicleType[getRouteIndex(routeName)])
                    return 0;

            float[] angles = targetType == TargetType.uv? _userVehiclePerimenterAngles : _frcharacterPerimeterAngles[getRouteIndex(routeName)];
            float currentAngle = gethorizontalAngle(targetType,routeName);

            // Takes the first cumulative bearing past the current one. First throws
            // InvalidOperationException when no entry is greater.
            float where = angles.First(angle => angle > currentAngle);
            int arrayPlace = Array.IndexOf(angles,where);
            int nextArrayPlace = arrayPlace != 19? arrayPlace+1 : 0;
            // Half the gap to the next entry, with the sign reversed, used as a midpoint test.
            // With entries 26.57 and 36.87 at indices 1 and 2, the threshold is 21.42: a bearing
            // of 20 returns 1 and a bearing of 25 returns 2.
            float difference = (angles[arrayPlace] - angles[nextArrayPlace])/2;
            if(currentAngle > (angles[arrayPlace] + difference)){
                arrayPlace++;
            }
            return arrayPlace;
        }
        public void OnDrawGizmos()
        {
        }
        /// <summary>
        /// Places each body's nearest perimeter point in world space around its mesh centre, both
        /// at the shared average height and using the cached axes, and returns the straight-line
        /// distance between them. It also stores that height for the next keepVariablesUpdated.
        /// </summary>
        public float getDistanceToUserVehicle(string routeName)
        {
            UpdatedValues valuetesData = _updatedValues[getRouteIndex(routeName)];
            int nearestUVPoint = getNearestPoint(TargetType.uv,routeName);
            _averageVehicleHeight = (valuetesData.userVehicleMeshCentre.y + valuetesData.frEntityMeshCentre.y) / 2;
            Vector3 p1 = _userVehiclePerimenterLocalPoints[nearestUVPoint];
            Vector3 uvp = new Vector3(valuetesData.userVehicleMeshCentre.x, _averageVehicleHeight, valuetesData.userVehicleMeshCentre.z)
                            + (valuetesData.uvForward) * p1.z
                            + (valuetesData.uvRight) * p1.x;

            int   nearestFrePoint = getNearestPoint(TargetType.FrEntity,routeName);
            Vector3 p2 = _frcharacterPerimeterLocalPoints[getRouteIndex(routeName)][nearestFrePoint];
            Vector3 frep = new Vector3(valuetesData.frEntityMeshCentre.x,_averageVehicleHeight,valuetesData.frEntityMeshCentre.z)
                            + (valuetesData.frEForward) * p2.z
                            + (valuetesData.frERight) * p2.x;
            return Vector3.Distance(uvp,frep);
        }
        /// <summary>
        /// Local z of the entity's reference point in the user vehicle's frame. Positive is ahead
        /// of the user vehicle and negative behind. For vehicle entities the point is perimeter
        /// point 10, the rear centre.
        /// </summary>
        public float getOvertakeDistance(string routeName)
        {
            UpdatedValues valuetesData = _updatedValues[getRouteIndex(routeName)];
            return valuetesData.inverseTransformPointFRE.z;
        }
        /// <summary>
        /// Runs every frame once both bodies are ready. It loops over _freeRoutes.Count but writes
        /// into _updatedValues, which is sized from _freeRoutesList, so the two counts must agree.
        /// </summary>
        private void keepVariablesUpdated()
        {
            if (_vehiclesReady) {
                for (int i = 0; i < _freeRoutes.Count; i++) {
                    _updatedValues[i].uvForward = _vehicleService.MainVehicle.Model3D.transform.forward;
                    _updatedValues[i].uvUp = _vehicleService.MainVehicle.Model3D.transform.up;
                    _updatedValues[i].uvRight = _vehicleService.MainVehicle.Model3D.transform.right;
                    
                    _updatedValues[i].frEForward = _freeRoutes[i]._character.transform.forward;
                    _updatedValues[i].frEUp = _freeRoutes[i]._character.transform.up;
                    _updatedValues[i].frERight = _freeRoutes[i]._character.transform.right;
                    
                    
                    // A vehicle's centre is its chassis renderer's bounds centre; any other
                    // character uses its transform position.
                    Vector3 frEMeshCentre = _freeRoutes[i]._character.isVehicle? _freeRoutes[i]._character.graphicsDescriptor.ChasisRenderer.bounds.center : _freeRoutes[i]._character.transform.position;
                    _updatedValues[i].frEntityMeshCentre =  frEMeshCentre;
                    // Only vehicles use this rear point, placed at _averageVehicleHeight. For
                    // other characters nearestFrtToGo falls back to the transform position.
                    Vector3 nearestFreP = _freeRoutes[i]._character.isVehicle? _frcharacterPerimeterLocalPoints[i][10] : _freeRoutes[i]._character.transform.position;
                    Vector3 nearestPointFRE = new Vector3(frEMeshCentre.x,_averageVehicleHeight,frEMeshCentre.z)
                        + (_updatedValues[i].frEForward ) * nearestFreP.z
                        + (_updatedValues[i].frERight) * nearestFreP.x;
                    Vector3 nearestFrtToGo = _freeRoutes[i]._character.isVehicle? nearestPointFRE : _freeRoutes[i]._character.transform.position;
                    _updatedValues[i].userVehicleMeshCentre = _vMeshDescriptor.mainSkinnedMesh.bounds.center;
                    // The two cross-frame points drive the left/right test in gethorizontalAngle
                    // and the result of getOvertakeDistance.
                    _updatedValues[i].inverseTransformPointUV = _freeRoutes[i]._character.transform.InverseTransformPoint(_updatedValues[i].userVehicleMeshCentre);
                    _updatedValues[i].inverseTransformPointFRE = _userVehicleTransform.InverseTransformPoint(nearestFrtToGo);
                }
            }
        }
        /// <summary>
        /// Picks which body a query concerns: uv selects the main vehicle's data, FrEntity a
        /// route's character.
        /// </summary>
        public enum TargetType
        {
            uv,
            FrEntity
        }
	}
}
