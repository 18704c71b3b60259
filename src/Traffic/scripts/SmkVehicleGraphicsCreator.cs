/*
 * Instantiates the descriptor's minimap icon, dust particle system and dip light under their
 * pivots. The dust and light clones are stored back on the descriptor. A missing prefab or pivot
 * skips only that item, sets Validate to false, and leads to one error log naming the descriptor.
 */
using System.Security;
using TellaDor.SimulatorModes;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Traffic.scripts
{
    public class SmkVehicleGraphicsCreator : DescriptorCreators<JALTALORTrafficVehicleGraphicsDescriptor, SmkVehicleGraphicsCreator>,
        IDescriptorCreators
    {
        public bool Validate { get; set; }
        private string log = "Faltan componentes en el descriptor SMKTrafficVehicleGraphicsCreator ";

        public override void CreateGOs(Mode mode)
        {
            // Reset on each call, so Validate reflects only the latest creation.
            Validate = true;
            if (ObjectUtil.IsNotNull(Descriptor.MinimapIconPivot) && ObjectUtil.IsNotNull(Descriptor.MinimapIcon))
            {
                // The icon instance is not stored, so nothing here can remove it later.
                Object.Instantiate(Descriptor.MinimapIcon, Descriptor.MinimapIconPivot);
            }
            else
            {
                Validate = false;
            }

            if (ObjectUtil.IsNotNull(Descriptor.DustParticleSystemPivot) && ObjectUtil.IsNotNull(Descriptor.DustParticleSystem))
            {
                Descriptor.DustParticleClone = Object.Instantiate(Descriptor.DustParticleSystem, Descriptor.DustParticleSystemPivot);
            }
            else
            {
                Validate = false;
            }

            if (ObjectUtil.IsNotNull(Descriptor.DipLightPivot) && ObjectUtil.IsNotNull(Descriptor.DipLight))
            {
                // DipLight is a component, so its clone's GameObject is what gets stored.
                Descriptor.DipLightClone = Object.Instantiate(Descriptor.DipLight, Descriptor.DipLightPivot).gameObject;
            }
            else
            {
                Validate = false;
            }

            // One log for all missing items, with the prefix followed by the descriptor's name.
            if (!Validate)
            {
                Debug.LogError(log + Descriptor.name);
            }
        }
    }
}
