/*
 * A Node that shows a finished route. On expansion it adds point leaves with separate sprites for
 * the first and last points and feeds every point position into a LineRenderer. An upstream event
 * from the last point's leaf opens an edit popup, and that popup's upstream events are re-tagged
 * with this node and passed to the parent.
 */
using System.Linq;
using UnityEngine;

namespace RouteCreator
{

	public class RouteVisor : Node
	{

		[SerializeField] private Sprite firstNodeSprite;
		[SerializeField] private Sprite lastNodeSprite;
		[SerializeField] private LineRenderer render;

		protected internal override void Expand(ExpandStream expandStream)
		{
			base.Expand(expandStream);

			DrawFirstPoint();

			DrawLastPoint();

			DrawRender();
		}

		void DrawFirstPoint()
		{
			// An empty route makes this indexer throw, and a one-point route puts both leaves on
			// the same point.
			var point = route[0];

			var pointLeaf = Create<PointLeaf>();
			pointLeaf.SetPointInfo(point);
			pointLeaf.SetSprite(firstNodeSprite);
			pointLeaf.Expand(new ExpandStream(-1, 0));
		}

		void DrawLastPoint()
		{
			var point = route[route.Count - 1];

			var pointLeaf = Create<PointLeaf>();
			pointLeaf.SetPointInfo(point);
			pointLeaf.SetSprite(lastNodeSprite);
			pointLeaf.Expand(new ExpandStream(-1, 1));

			RegisterUpstreamHandler(pointLeaf, OpenEdit);
		}

		protected internal override void EvaluateRouteUpstream(Upstream upstream)
		{
			ExecuteUpstreamHandler(upstream);
		}

		void OpenEdit(Upstream upstream)
		{
			var editRoutePopup = Create<EditRoutePopup>();
			editRoutePopup.Expand(new ExpandStream(-1, -1));
			// Events from the popup go to UpwardEvaluation instead of being handled here.
			RegisterUpstreamHandler(editRoutePopup, UpwardEvaluation);
		}

		void UpwardEvaluation(Upstream upstream)
		{
			upstream.SetUpstreamNode(this);
			Parent.EvaluateRouteUpstream(upstream);
		}

		void DrawRender()
		{
			// positionCount is set first so the line has exactly one vertex per route point.
			render.positionCount = route.Count;
			render.SetPositions(route.Select(p => p.position).ToArray());
		}
	}
}
