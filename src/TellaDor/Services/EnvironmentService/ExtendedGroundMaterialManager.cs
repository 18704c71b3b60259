using System.Collections.Generic;
using VehiclePhysics;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The ground materials of the scenery by their physic material; a ground that none of them
    /// names takes the fallback.
    /// </summary>
    public class ExtendedGroundMaterialManager : GroundMaterialManagerBase
    {
        public List<GroundMaterial> groundMaterials = new List<GroundMaterial>();
        public GroundMaterial fallbackMaterial = new GroundMaterial();

        public override GroundMaterial GetGroundMaterial(VehicleBase vehicle, GroundMaterialHit groundHit)
        {
            return groundMaterials.Find(m => m.physicMaterial == groundHit.physicMaterial) ?? fallbackMaterial;
        }
    }
}
