using System;
using System.Linq;
using agxCollide;
using UnityEngine;

namespace TellaDor.Services.Algoryx.Plugins
{
    /// <summary>
    /// A cargo (an object tagged Cargo) breaks when it hits a solid object; sensors are passed
    /// through.
    /// </summary>
    public class CargoCollisionPlugin : IAlgoryxCollisionPlugin, ICargoCollisionPlugin
    {
        public event Action<GameObject> OnCargoBroken;

        public void OnContact(GeometryContact contact)
        {
            var pair = contact.getGeometryPair();
            if (pair.first.isSensor() || pair.second.isSensor())
            {
                return;
            }
            foreach (var geometry in new[] { pair.first, pair.second })
            {
                var gameObject = AlgoryxGeometry.GameObjectOf(geometry);
                if (AlgoryxGeometry.TagsOf(gameObject).Contains(Tags.Cargo))
                {
                    OnCargoBroken?.Invoke(gameObject);
                }
            }
        }
    }
}
