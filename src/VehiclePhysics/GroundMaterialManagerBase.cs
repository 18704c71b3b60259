/*
 * Base for components that pick a GroundMaterial for a ground hit, with a lookup that reuses the
 * last result.
 */
using UnityEngine;

namespace VehiclePhysics {
	public abstract partial class GroundMaterialManagerBase : MonoBehaviour {
		public abstract GroundMaterial GetGroundMaterial( VehicleBase vehicle, GroundMaterialHit groundHit );

		public virtual void GetGroundMaterialCached( VehicleBase vehicle, GroundMaterialHit groundHit, ref GroundMaterialHit cachedGroundHit, ref GroundMaterial groundMaterial )
		{
			// If the physics material matches the cached one, both refs stay unchanged and no
			// lookup runs.
			if (groundHit.physicMaterial != cachedGroundHit.physicMaterial) {
				cachedGroundHit = groundHit;
				groundMaterial = GetGroundMaterial( vehicle, groundHit );
			}
		}
	}
}
