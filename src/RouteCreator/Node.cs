/*
 * Builds and tears down a route-editing tree of MonoBehaviour nodes, and carries each child's
 * events up to its parent. A node must get Create with its parent, route, editor, lanes and solver
 * before it makes children or reads its canvas, since both go through the solver. Children come
 * from the solver with this node as their parent. A child's event reaches only the handler its
 * parent registered for that child.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// A node of a route's editing tree. It expands into child nodes; a child's event goes up
    /// to the handler its parent registered for it, each level adding its part of the route.
    /// </summary>
    public class Node : MonoBehaviour
    {
        protected Route route;
        protected IRouteEditor routeEditor;
        protected TSLaneInfo[] lanes;
        private IDependencySolver _dependencySolver;
        /// <summary>
        /// These collections are runtime links, so Unity does not serialize them.
        /// </summary>
        [NonSerialized]
        private readonly List<Node> _children = new List<Node>();
        [NonSerialized]
        private readonly Dictionary<Node, Action<Upstream>> _upstreamHandlers = new Dictionary<Node, Action<Upstream>>();

        public Node Parent { get; private set; }

        public IEnumerable<Node> Children => _children;

        public void Create(Node parent, Route route, IRouteEditor routeEditor, TSLaneInfo[] lanes, IDependencySolver dependencySolver)
        {
            Parent = parent;
            this.route = route;
            this.routeEditor = routeEditor;
            this.lanes = lanes;
            _dependencySolver = dependencySolver;
        }

        protected T Create<T>() where T : Node
        {
            var node = _dependencySolver.Create<T>(this);
            _children.Add(node);
            return node;
        }

        protected Canvas Canvas => _dependencySolver.GetCanvas();

        protected internal virtual void Expand(ExpandStream expandStream)
        {
        }

        /// <summary>
        /// Removes the node with its children.
        /// </summary>
        public void Collapse()
        {
            CollapseChildren();
            Destroy(gameObject);
        }

        protected void CollapseChildren()
        {
            // Children collapse first, then this object is destroyed. Handlers are cleared along
            // with the children because they are keyed by them.
            _children.ForEach(child => child.Collapse());
            _children.Clear();
            _upstreamHandlers.Clear();
        }

        protected void RegisterUpstreamHandler(Node child, Action<Upstream> handler)
        {
            // Registering again for the same child replaces its earlier handler.
            _upstreamHandlers[child] = handler;
        }

        protected void ExecuteUpstreamHandler(Upstream upstream)
        {
            Action<Upstream> handler;
            // An event from a child with no registered handler is dropped.
            if (_upstreamHandlers.TryGetValue(upstream.Node, out handler))
            {
                handler(upstream);
            }
        }

        protected internal virtual void EvaluateRouteUpstream(Upstream upstream)
        {
            ExecuteUpstreamHandler(upstream);
        }

        protected void SendUpstream(int laneId, int pointId)
        {
            // Needs a Parent. The event names this node, and the parent uses that to find the
            // handler.
            Parent.EvaluateRouteUpstream(new Upstream(this, laneId, pointId));
        }
    }
}
