/*
 * Marks a button with a physics flag, which defaults to true.
 */
using UnityEngine;

namespace TellaDor.HUD {
    public class HDES_PI_PhysicsButton : AbstractHComponentDescriptor
    {
        public bool activatePhysics = true;
    }
}
