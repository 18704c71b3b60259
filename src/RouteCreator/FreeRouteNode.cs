/*
 * A route node component: the Zenject factory passes a position, node id and route id, and
 * Initialize wraps them in a Settings record that holds all per-node driving values. Route lookups
 * go to the editor manager in training-manager mode and to the runtime manager in simulation mode.
 * Clicking a node of a closed route records it as the editor's selected node and opens an edit
 * canvas near the mouse. Placing the node's button snaps the node onto the nearest point of the
 * route's floor path and turns the button towards the neighbouring path point. Setting a driving
 * value also copies it to each passive node that follows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using HighlightingSystem;
using RouteCreator.UI;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using PanicBuilder;
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;

namespace RouteCreator
{
	public partial class FreeRouteNode : MonoBehaviour, INodeSettingsAccesible, IInitializable
	{
		// individual components
		[InjectOptional]
		private TellaDor.Services.TrainingManager.TrainingManagerEditorFreeRouteManager _frManager;

		[InjectOptional]
		private AddItemController _addItemController;
		
		[InjectOptional]
		private EditFreeRoutesCanvas.EditFreeRouteCanvasFactory _freeRouteCanvasFactory;

		[InjectOptional]
		private NodeDefaultSettings _injectedSettings;

		[InjectOptional]
		private TellaDor.Services.ITrainingManagerEditorSceneService _tmEditorSceneService;

		[InjectOptional]
		private NodeSprites _injectedSprites;

		[InjectOptional]
		private TellaDor.SimulatorModes.ISimulatorModes simMode;

		[InjectOptional]
		private FreeRouteRuntimeManager _frRuntimeManager;

		private TMFRNodeData _nodeData;

		// UI components fields
		[SerializeField]
		[HeaderAttribute("Node UI settings")]
		private GameObject _nodeButtonGO;
		[SerializeField]
		private Button _button;
		[SerializeField]
		private Image _targetImage;
		[SerializeField]
		private BoxCollider _nodeButtonCollider;

		// internal fields
		private int _nodeId;
		private int _belongingRouteId;
		private float _distance;
		private Vector3 _nodePos;
		private Vector3 normalDir;
		private Vector3 forwardDir;
		private Vector3 _nearestPoint;
		public Vector3 pixelCoorsMousePosOnClick;

		/// <summary>
		/// Its three arguments reach Constructor as the node position, node id and route id.
		/// </summary>
		public class Factory : Factory<Vector3, int, int, FreeRouteNode>
		{
		}

		//Events
		public event OnNodeToRenderPath onNodeToRendererPathEvent;

		/// <summary>
		/// Only raw values are stored here; _nodeData, which every settings property reads, does
		/// not exist until Initialize runs.
		/// </summary>
		[Inject]
		public void Constructor(Vector3 nodePosArg, int nodeId, int belongingRouteIdArg)
		{
			_nodePos = nodePosArg;
			_nodeId = nodeId;
			_belongingRouteId = belongingRouteIdArg;
		}

		[Inject]
		public void Initialize()
		{
			this._nodeData = new TMFRNodeData(this._nodePos, this._nodeId, this._belongingRouteId);
			// Outside training-manager mode, defaults are not applied, so the settings stay zero
			// or false except isPartOfLineRenderPath.
			if (this.simMode.IsTrainingManagerMode()) { this._nodeData.setDefaultValuesFromInjectedSettings(_injectedSettings); }
			// Node 0 keeps the sprite it was built with; every other node shows the on-creation
			// sprite.
			if(this._nodeId != 0) { _targetImage.sprite = _injectedSprites.onNodeCreation; }
		}

		public void OnClick()
		{
			// All three must hold: no editor item selected, no route under initial creation, and
			// this node's route closed.
			if (!this._tmEditorSceneService.IsItemSelected() && !this._frManager._underInitCreationRoute && this.belongingRoute()._isClosed)
			{
				if (ObjectUtil.IsNotNull(this._tmEditorSceneService.ItemOptionsPanel))
				{
					this._tmEditorSceneService.HideItemOptionsPanel();
				}
				this._addItemController.EnablePanelRecursively(false);

				// chainPasivePropertySet later reads this selection in training-manager mode to
				// pick its starting index.
				this._frManager._selectedNode = this;

				this._frManager.getFrcFromSelectedNodeTransform().editionStatus = true;
				EditFreeRoutesCanvas freeRouteCanvas = this._freeRouteCanvasFactory.Create();

				Transform panelTransform = freeRouteCanvas.gameObject.transform.GetComponentInChildren<PanelController>().GetPanelTransform();

				Vector3 panelPos = this.CalculatePanelPosition(freeRouteCanvas.GetComponentInChildren<PanelController>().GetPanelTransform());
				panelTransform.position = panelPos;

				pixelCoorsMousePosOnClick = Input.mousePosition;
			}
		}

		/// <summary>
		/// Shifts the panel so it stays on screen: with a 1920 px wide screen, mouse x 1800 and
		/// panel width 300, 2100 &gt; 1920 so x becomes 1500; with mouse y 100 and height 250, y
		/// becomes 350.
		/// </summary>
		private Vector3 CalculatePanelPosition(Transform panelTransform)
		{
			Vector3 pos = Input.mousePosition;
			RectTransform rt = panelTransform as RectTransform;
			Rect rect = rt.rect;
			if (pos.x + rect.width > Screen.width) { pos.x -= rect.width; }
			if (pos.y - rect.height < 0) { pos.y += rect.height; }
			return pos;
		}

		public void clone(FreeRouteNode source, Vector3 pos)
		{
			this._nodeData.clone(source, pos);
		}

		/// <summary>
		/// getForward can move the node onto its path as a side effect; the first node gets an
		/// extra 90° turn about its up axis.
		/// </summary>
		private Quaternion getRotation()
		{
			this.normalDir = this.calculateNormal(this.transform.position);

			this.forwardDir = this.getForward();
			Quaternion targetRotation = Quaternion.LookRotation(this.forwardDir, this.normalDir);

			if(this.isTheFirst()) { targetRotation = targetRotation * Quaternion.Euler(0.0f, 90.0f, 0.0f); }

			return targetRotation;
		}

		private Vector3 calculateNormal(Vector3 point)
		{
			// Normal vector of the y-axis plane is always Vector3.up
			this.normalDir = Vector3.up;
			return this.normalDir;
		}

		private void lookToNextNode()
		{
			this._nodeButtonGO.transform.rotation = this.getRotation();
		}

		/// <summary>
		/// World units the button sits above the node.
		/// </summary>
		private float securityMargin = 1.1f;

		/// <summary>
		/// nodePos is resynced to the transform first; a node at y = 2 gets its button at y = 3.1.
		/// </summary>
		public void moveUp()
		{
			this.nodePos = this.transform.position;
			this._nodeButtonGO.transform.position = this.nodePos + (Vector3.up * this.securityMargin);
		}

		/// <summary>
		/// The button is raised before lookToNextNode, whose getForward call may still snap the
		/// node onto the path.
		/// </summary>
		public void setNodeUITransform()
		{
			this.moveUp();
			this.lookToNextNode();
		}

		/// <summary>
		/// Inner nodes use the middle sprites, node 0 the initial ones and the last node the final
		/// ones, for the normal, hover and pressed states alike.
		/// </summary>
		public void setNodeSprites()
		{
			this._targetImage.sprite = this.isInnerNode()? this._injectedSprites.middleNormal :
				this.isTheFirst()? this._injectedSprites.initialNormal : this._injectedSprites.finalNormal;

			SpriteState st = new SpriteState();
			st.highlightedSprite = this.isInnerNode()? this._injectedSprites.middleHover :
				this.isTheFirst()? this._injectedSprites.initialHover : this._injectedSprites.finalHover;
			st.pressedSprite = this.isInnerNode()? this._injectedSprites.middlePressed :
				this.isTheFirst()? this._injectedSprites.initialPressed : this._injectedSprites.finalPressed;

			this._button.spriteState = st;
		}

		/// <summary>
		/// Height is ignored; only X and Z are compared, within 0.001.
		/// </summary>
		private bool IsAtNode(Vector3 point)
		{
			return iTween.nearlyEqualPointsXZ(point, this.transform.position, 0.001f);
		}

		/// <summary>
		/// Returns null when neither training-manager nor simulation mode is active.
		/// </summary>
		private FreeRouteController belongingRoute()
		{
			if (this.simMode.IsTrainingManagerMode())
			{
				return this._frManager.getFrcFromRouteId(this.belongingRouteId);
			}
			else if (simMode.IsSimulationMode())
			{
				return this._frRuntimeManager.getFrcFromRouteId(this.belongingRouteId);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Finds the floor-path point that matches the node in X and Z, moves the node and nodePos
		/// onto it, and returns the vector to the next path point, or to the previous one for the
		/// last node. Without a floor path it returns a zero vector.
		/// </summary>
		public Vector3 getForward()
		{
			if (ObjectUtil.IsNotNull(this.belongingRoute()._floorPath))
			{
				// Obtain point sequence
				List<Vector3> pathPoints = iTween.getPathPoints(this.belongingRoute()._floorPath).ToList();
				//Search the exact point in and obtain index
				int index = pathPoints.IndexOf(pathPoints.Find
					(point => iTween.nearlyEqualPointsXZ(point, this.transform.position, 0.001f)));

				Vector3 pointFind = new Vector3();

				if(index != -1)
				{
					pointFind = pathPoints.ElementAt(index);
				}
				else
				{
					Debug.LogError($"Point {this.transform.position} not found");
					_nearestPoint = Vector3.zero;
					_distance = 1000000f;

					// Fallback by full 3D distance: with points (0,0,0), (5,0,0), (10,0,0) and the
					// node at (6,0,1), the distances are 6.08, 1.41 and 4.12, so the result is
					// (5,0,0) at index 1.
					foreach (Vector3 pathPoint in pathPoints)
					{
						if (Vector3.Distance(pathPoint, transform.position) < _distance)
						{
							_distance = Vector3.Distance(pathPoint, transform.position);
							_nearestPoint = pathPoint;
						}

						pointFind = _nearestPoint;
					}

					index = pathPoints.IndexOf(_nearestPoint);

					Debug.LogError($"nearest point: {this._nearestPoint}");
				}

				this.transform.position = pointFind;
				this.nodePos = this.transform.position;
				int dir = this.isTheLast() ? -1 : 1;

				return pathPoints[index + dir] - this.transform.position;
			}

			return Vector3.zero;
		}

		/// <summary>
		/// Marks the last fallback nearest point, which stays at the origin until a fallback search
		/// runs.
		/// </summary>
		private void OnDrawGizmos()
		{
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(this._nearestPoint, 0.50f);
		}

		public void setNodeUIClickable(bool value)
		{
			this._nodeButtonCollider.enabled = value;
		}

		/// <summary>
		/// Always asks the editor manager: with 5 nodes, ids 1 to 3 are inner.
		/// </summary>
		public bool isInnerNode()
		{
			int nodeAmount=this._frManager.getFrcFromRouteId(this.belongingRouteId).routeData.nodes.Count();
			int nodeID= this.id;

			return (nodeID != nodeAmount-1 && nodeID != 0); 
		}

		public bool isTheFirst()
		{
			return this.id == 0;
		}

		public bool isTheLast()
		{
			FreeRouteController frc = null;

			if (simMode.IsTrainingManagerMode())
			{
				frc = this._frManager.getFrcFromRouteId(this.belongingRouteId);
			}
			else if (simMode.IsSimulationMode())
			{
				frc = this._frRuntimeManager.getFrcFromRouteId(this.belongingRouteId);
			}
			else
			{
				Debug.LogError("FreeRouteController not assigned. Neither TM mode nor simulation mode");
			}

			// A route with no nodes counts every node as last; with 4 nodes, id 3 is last.
			return frc.routeData.nodes.Count() <= 0 || this.id == frc.routeData.nodes.Count() - 1;
		}

		/// <summary>
		/// Node 2 of 4: nextNode(1) gives node 3, and nextNode(2) gives null.
		/// </summary>
		public FreeRouteNode nextNode(int nextOrdinal = 1)
		{
			FreeRouteNode node = null;
			if (this.id + nextOrdinal < this.belongingRoute().routeData.nodes.Count())
			{
				node = this.belongingRoute().routeData.nodes[this.id + nextOrdinal];
			}
			return node;
		}

		/// <summary>
		/// The strict comparison excludes index 0, so from node 1 the result is null.
		/// </summary>
		public FreeRouteNode previousNode(int previousOrdinal = 1)
		{
			FreeRouteNode node = null;
			if (this.id - previousOrdinal > 0)
			{
				node = this.belongingRoute().routeData.nodes[this.id - previousOrdinal];
			}
			return node;
		}

		/// <summary>
		/// XML-serializable record of one node; clone round-trips it through XmlSerializer to get
		/// an independent copy.
		/// </summary>
		[Serializable]
		public class Settings
		{
			[XmlElement("id")]
			public int id { get; set; }
			[XmlElement("belongingRouteId")]
			public int belongingRouteId { get; set; }
			[XmlElement("nodePos")]
			public Vector3 nodePos { get; set; }
			[XmlElement("lights")]
			public bool lights { get; set; }
			[XmlElement("backwards")]
			public bool backwards { get; set; }
			[XmlElement("forceVehicleSpeed")]
			public bool forceVehicleSpeed { get; set; }
			[XmlElement("forcedSpeed")]
			public float forcedSpeed { get; set; }
			[XmlElement("maxSpeed")]
			public float maxSpeed { get; set; }
			[XmlElement("accelerationInms2")]
			public float accelerationInms2 { get; set; }
			[XmlElement("brakeIntensity")]
			public float brakeIntensity { get; set; }
			[XmlElement("isPasiveNode")]
			public bool isPasiveNode { get; set; }
			[XmlElement("isPartOfLineRenderPath")]
			public bool isPartOfLineRenderPath { get; set; }
		}

		/// <summary>
		/// Clone is a MemberwiseClone, so the copy shares the same Settings instance.
		/// </summary>
		[Serializable]
		private class TMFRNodeData : ICloneable
		{
			public Settings _settings;

			public TMFRNodeData(Vector3 nodePosArg, int nodeId, int belongingRouteIdArg)
			{
				this._settings = new Settings();
				this._settings.id = nodeId;
				this._settings.belongingRouteId = belongingRouteIdArg;
				this._settings.nodePos = nodePosArg;
				this._settings.isPartOfLineRenderPath = true;
			}

			/// <summary>
			/// Leaves _settings null.
			/// </summary>
			public TMFRNodeData()
			{
			}

			public object Clone()
			{
				return MemberwiseClone();
			}

			/// <summary>
			/// The copy keeps the source's route id and values, becomes passive, and takes the next
			/// id: a source with id 3 yields id 4.
			/// </summary>
			public void clone(FreeRouteNode source, Vector3 pos)
			{
				XmlSerializer serializer = new XmlSerializer(typeof(Settings));
				using (MemoryStream ms = new MemoryStream())
				{
					serializer.Serialize(ms, source.settings);
					ms.Position = 0;
					this._settings = (Settings) serializer.Deserialize(ms);
				}
				this._settings.isPasiveNode = true;
				this._settings.id = source.id + 1;
				this._settings.nodePos = pos;
			}

			public void setDefaultValuesFromInjectedSettings(NodeDefaultSettings injectedSettings)
			{
				this._settings.lights = injectedSettings.lights;
				this._settings.backwards = injectedSettings.backwards;
				this._settings.forceVehicleSpeed = injectedSettings.forceVehicleSpeed;
				// Divides km/h by 3.6 to get m/s: 36 km/h is stored as 10.
				this._settings.forcedSpeed = injectedSettings.forcedSpeedinKmh * 0.2777778f;
				this._settings.maxSpeed = injectedSettings.maxSpeedInKmh * 0.2777778f;
				this._settings.accelerationInms2 = injectedSettings.accelerationInms2;
				this._settings.brakeIntensity = injectedSettings.brakeIntensity;
				// Node 0 is never passive, whatever the default says.
				this._settings.isPasiveNode = this._settings.id != 0 && injectedSettings.isPasiveNode;
			}
		}

		/** Follow node setting */

		public int id
		{
			get { return _nodeData._settings.id; }
			set { _nodeData._settings.id = value; }
		}

		public int belongingRouteId
		{
			get { return _nodeData._settings.belongingRouteId; }
			set { _nodeData._settings.belongingRouteId = value; }
		}

		public Vector3 nodePos
		{
			get { return _nodeData._settings.nodePos; }
			set { _nodeData._settings.nodePos = value; }
		}

		public bool lights
		{
			get
			{
				// Reads as false unless the route's character is a vehicle or logsim vehicle; the
				// stored value itself is kept.
				FreeRouteCharacter frCharacter = this.belongingRoute()._character;
				if (!frCharacter.isVehicle && !frCharacter.isLogsimVehicle) return false;
				return _nodeData._settings.lights;
			}
			set { this.chainPasivePropertySet(value, NodeTypeFields.lights); }
		}

		public bool backwards
		{
			get
			{
				FreeRouteCharacter frCharacter = this.belongingRoute()._character;
				if(!frCharacter.isVehicle && !frCharacter.isLogsimVehicle) return false;
				return _nodeData._settings.backwards;
			}
			set { this.chainPasivePropertySet(value, NodeTypeFields.backwards); }
		}

		public bool forceVehicleSpeed
		{
			get { return _nodeData._settings.forceVehicleSpeed; }
			set { this.chainPasivePropertySet(value, NodeTypeFields.forceVehicleSpeed); }
		}

		public float forcedSpeed
		{
			get { return _nodeData._settings.forcedSpeed; }
			set { this.chainPasivePropertySet(value, NodeTypeFields.forcedSpeed); }
		}

		public float maxSpeed
		{
			get { return _nodeData._settings.maxSpeed; }
			set { this.chainPasivePropertySet(value, NodeTypeFields.maxSpeed); }
		}

		public float accelerationInms2
		{
			get { return _nodeData._settings.accelerationInms2; }
			set { this.chainPasivePropertySet(value, NodeTypeFields.accelerationInms2); }
		}

		public float brakeIntensity
		{
			get { return _nodeData._settings.brakeIntensity; }
			set { this.chainPasivePropertySet(value, NodeTypeFields.brakeIntensity); }
		}

		/// <summary>
		/// Writes directly, with no chaining to later nodes.
		/// </summary>
		public bool isPasiveNode
		{
			get { return _nodeData._settings.isPasiveNode; }
			set { _nodeData._settings.isPasiveNode = value; }
		}

		public bool isPartOfLineRenderPath
		{
			get { return _nodeData._settings.isPartOfLineRenderPath; }
			set
			{
				// The event fires before the value is stored, so handlers that read this property
				// see the old value.
				onNodeToRendererPathEvent?.Invoke();
				_nodeData._settings.isPartOfLineRenderPath = value;
			}
		}

		public Settings settings
		{
			get { return _nodeData._settings; }
			set { _nodeData._settings = value; }
		}

		/// <summary>
		/// Starts from the selected node's id in training-manager mode, otherwise from this node's
		/// id. With nodes 0 to 5, where 2 and 3 are passive and 4 is not, editing node 1 writes to
		/// nodes 1, 2 and 3.
		/// </summary>
		private void chainPasivePropertySet<T>(T value, NodeTypeFields type)
		{
			int idx = this.simMode.IsTrainingManagerMode()? this._frManager.getNodeIdFromSelectedNode() : this.id;

			this.setNodeField(this, value, type);
			if (!this.isTheLast())
			{
				idx = idx + 1;
				while (idx < this.belongingRoute().routeData.nodes.nodeCount && this.belongingRoute().routeData.nodes[idx].isPasiveNode)
				{
					this.setNodeField(this.belongingRoute().routeData.nodes[idx], value, type);
					idx++;
				}
			}
		}

		/// <summary>
		/// The runtime type of the value decides the conversion; a value that is neither bool nor
		/// float, such as an int 5 for maxSpeed, stores false or 0.
		/// </summary>
		private void setNodeField<T>(FreeRouteNode node, T value, NodeTypeFields fieldType)
		{
			bool boolVal = false;
			float floatVal = 0.0f;
			if (value.GetType() == typeof(bool)) { boolVal = Convert.ToBoolean(value); }
			else if (value.GetType() == typeof(float)) { floatVal = Convert.ToSingle(value); }
			switch (fieldType)
			{
				case NodeTypeFields.lights:
					node._nodeData._settings.lights = boolVal;
					break;
				case NodeTypeFields.backwards:
					node._nodeData._settings.backwards = boolVal;
					break;
				case NodeTypeFields.forceVehicleSpeed:
					node._nodeData._settings.forceVehicleSpeed = boolVal;
					break;
				case NodeTypeFields.forcedSpeed:
					node._nodeData._settings.forcedSpeed = floatVal;
					break;
				case NodeTypeFields.maxSpeed:
					node._nodeData._settings.maxSpeed = floatVal;
					break;
				case NodeTypeFields.accelerationInms2:
					node._nodeData._settings.accelerationInms2 = floatVal;
					break;
				case NodeTypeFields.brakeIntensity:
					node._nodeData._settings.brakeIntensity = floatVal;
					break;
			}
		}

		// Serialization --> use Instead Settings fields
		public enum NodeTypeFields
		{
			lights,
			backwards,
			forceVehicleSpeed,
			forcedSpeed,
			maxSpeed,
			accelerationInms2,
			brakeIntensity
		}

		// To know which nodes are a part of routeLine
		public delegate void OnNodeToRenderPath();
	}
}
