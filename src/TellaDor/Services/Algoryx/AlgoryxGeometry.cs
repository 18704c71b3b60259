using System.Linq;
using agxCollide;
using UnityEngine;

namespace TellaDor.Services.Algoryx
{
    /// <summary>
    /// The scene object of an AGX geometry and the tags it carries.
    /// </summary>
    public static class AlgoryxGeometry
    {
        public static GameObject GameObjectOf(Geometry geometry)
        {
            var shape = Object.FindObjectsOfType<AGXUnity.Collide.Shape>().FirstOrDefault(s => s.NativeGeometry == geometry);
            return ObjectUtil.IsNotNull(shape) ? shape.gameObject : null;
        }

        /// <summary>
        /// The tags of the object's MultiTag, or of its nearest parent that has one.
        /// </summary>
        public static Tags[] TagsOf(GameObject gameObject)
        {
            var multiTag = ObjectUtil.IsNotNull(gameObject) ? gameObject.GetComponentInParent<MultiTag>() : null;
            return ObjectUtil.IsNotNull(multiTag) ? multiTag.tags.Select(t => new Tags(t)).ToArray() : new Tags[0];
        }
    }
}
