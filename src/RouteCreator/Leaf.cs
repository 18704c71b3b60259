/*
 * Places a leaf's button at a lane point when the tree expands, and sends that lane and point up
 * the tree when it is clicked.
 */
using RouteCreator.UI;
using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// A clickable marker on a point of a lane; a click sends its lane and point up the tree.
    /// </summary>
    public class Leaf : Node
    {
        public LeafUI ui;

        private ExpandStream _stream;

        protected internal override void Expand(ExpandStream expandStream)
        {
            // The stream is kept even when no lane is given, and Click later sends its ids as they
            // are.
            _stream = expandStream;
            // A negative LaneId skips placing, which leaves the button where it was.
            if (expandStream.LaneId >= 0)
            {
                var points = lanes[expandStream.LaneId].points;
                Place(points[expandStream.PointId].point, Rotation(points, expandStream.PointId));
            }
        }

        /// <summary>
        /// The base leaf is unrotated; subclasses override this to turn it.
        /// </summary>
        protected virtual Quaternion Rotation(TSPoints[] points, int pointId)
        {
            return Quaternion.identity;
        }

        protected void Place(Vector3 position, Quaternion rotation)
        {
            ui.Canvas = Canvas;
            ui.SetPositionAndRotation(position, rotation);
        }

        public void SetSprite(Sprite sprite)
        {
            ui.SetSprite(sprite);
        }

        public void Click()
        {
            SendUpstream(_stream.LaneId, _stream.PointId);
        }
    }
}
