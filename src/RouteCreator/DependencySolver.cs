/*
 * Builds route-editor nodes from prefabs that are assigned to its public fields. Inject stores the
 * container and services. Initialize must then run before Create: it indexes every Node-typed
 * field by its declared type, instantiates the canvas and binds it to the main camera, and reads
 * the traffic lanes. Create<T> instantiates the prefab for T through the container and hands each
 * node the current route, the editor, the lanes and this solver. SetRoute changes the route that
 * later created nodes receive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ControlCenter.TrafficSystem.Core;
using ControlCenter.TrafficSystem.Core.Drawer;
using TellaDor.Services;
using RoadTrafficDataTypes;
using UnityEngine;
using Zenject;

namespace RouteCreator
{
	public class DependencySolver : MonoBehaviour, IDependencySolver
	{
		[Inject]
		void Inject(DiContainer c, IAWSCameraService cameraService, ITrafficService trafficService)
		{
			container = c;
			this.cameraService = cameraService;
			this.trafficService = trafficService;
		}

		public void Initialize(IRouteEditor routeEditor)
		{
			// A fresh dictionary on each call, so calling Initialize again re-indexes the fields
			// instead of failing on duplicate keys.
			dictionary = new Dictionary<Type, Node>();

			GetPrefabs();

			canvas = Instantiate(canvasPrefab);

			canvas.worldCamera = cameraService.MainCamera.GetComponentInChildren<Camera>();

			lanes = trafficService.TsMainManager.lanes;

			this.routeEditor = routeEditor;
		}

		public void SetRoute(Route r)
		{
			route = r;
		}

		public T Create<T>(Node parent = null) where T : Node
		{
			// The key is the exact field type, so asking for a type that no field declares throws
			// KeyNotFoundException.
			var prefab = dictionary[typeof(T)];

			var par = parent != null ? parent.transform : null;

			// Instantiating through the container lets Zenject inject into the new node.
			var go = container.InstantiatePrefab(prefab);
			// With no parent, the node is placed at the scene root.
			go.transform.parent = par;

			var node = go.GetComponent<T>();
			// The node receives this solver, so it can create its own child nodes the same way.
			node.Create(parent, route, routeEditor, lanes, this);

			return node;
		}

		public Canvas GetCanvas()
		{
			return canvas;
		}

		private void GetPrefabs()
		{
			const BindingFlags memberFlag = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

			var type = typeof(Node);

			// Collects every instance field, public or not, whose declared type is Node or derives
			// from it. canvasPrefab is a Canvas, so it is left out.
			var fields = GetType().GetFields(memberFlag).Where(x => type.IsAssignableFrom(x.FieldType));

			foreach (var field in fields)
			{
				var node = (Node)field.GetValue(this);

				// Every prefab field must be assigned; the first empty one stops indexing with an
				// exception that names it.
				if (node == null)
					throw new NullReferenceException(string.Format("Field {0} is null in Node Factory", field.Name));

				// Two fields of the same type would make Dictionary.Add throw, because the lookup
				// is by type.
				dictionary.Add(field.FieldType, node);
			}
		}

		/// <summary>
		/// Prefab references that GetPrefabs indexes by their field types.
		/// </summary>
		public Root root = null;
		public AllLanes allLanes = null;
		public LaneFromNode laneFromNode = null;
		public RouteVisor routeVisor = null;
		public Lane lane = null;
		public LaneWithOnlyStartNode laneWithOnlyStartNode = null;
		public LastPoint lastPoint = null;
		public ConfirmPopup confirmPopup = null;
		public Leaf leaf = null;
		public AlignLeaf alignedLeaf = null;
		public Connectors connectors = null;
		public PointLeaf pointLeaf = null;
		public EditRoutePopup editRoutePopup = null;

		private Dictionary<Type, Node> dictionary = null;
		private IAWSCameraService cameraService = null;
		private DiContainer container;

		public Canvas canvasPrefab = null;
		private Canvas canvas = null;
		private ITrafficService trafficService = null;
		TSLaneInfo[] lanes = null;
		Route route = null;
		IRouteEditor routeEditor = null;
	}
}
