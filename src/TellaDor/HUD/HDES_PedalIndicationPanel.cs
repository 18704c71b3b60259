/*
 * Pedal indication panel descriptor that declares no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PedalIndicationPanel : AbstractHComponentDescriptor
    {
    }
}
