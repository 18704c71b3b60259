// Stand-in for Vehicle Physics Pro: what a wheel's ground contact hit.
using UnityEngine;

namespace VehiclePhysics
{
    public struct GroundMaterialHit
    {
        public PhysicMaterial physicMaterial;
    }
}
