/*
 * Draws a route in the Scene view with Unity gizmos: lines between consecutive points and spheres
 * at each point. Each kind of drawing is switched by its own flag and uses its own color. Nothing
 * is drawn while no route is assigned.
 */
using UnityEngine;

namespace RouteCreator
{
	public partial class RouteGizmos : MonoBehaviour
	{
		public Route route;

		public float nodeSize;

		public bool drawNodes;
		public bool drawEdges;
		public bool drawId;
		public bool drawDirection;

		public Color nodeColor;
		public Color edgeColor;

		public RouteGizmos()
		{
            nodeSize = 0.5f;

            nodeColor = Color.white;
		}

		public void SetRoute(Route route)
		{
			this.route = route;
		}

		void OnDrawGizmos()
		{
			if (route == null)
				return;

			DrawEdges();

			DrawNodes();

			DrawLabels();
		}

		void DrawEdges()
		{
			if (!drawEdges)
				return;

			Gizmos.color = edgeColor;

			// Count - 1 segments join each point to the next, so a route with zero or one point
			// draws no line.
			for (int i = 0; i < route.Count - 1; i++)
			{
				var from = route[i].position;
				var to = route[i + 1].position;
				Gizmos.DrawLine(from, to);
			}
		}

		void DrawNodes()
		{
			if (!drawNodes)
				return;

			Gizmos.color = nodeColor;

			for (int i = 0; i < route.Count; i++)
			{
				Gizmos.DrawSphere(route[i].position, nodeSize);
			}
		}

		void DrawLabels()
		{
			if (!drawId)
				return;

			for (int i = 0; i < route.Count; i++)
			{
				var node = route[i];
			}
		}

		string GetLabel(RoutePoint point, int id)
		{
			var label = string.Empty;

			// With both flags on, id 3 and direction Left give "3 L", since the enum name's first
			// character is appended.
			if (drawId)
				label += id + " ";

			if (drawDirection)
				label += point.direction.ToString()[0];

			return label;
		}
	}
}
