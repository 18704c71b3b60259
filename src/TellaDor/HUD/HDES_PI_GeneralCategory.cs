/*
 * General category descriptor that declares no members of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_GeneralCategory : AbstractHComponentDescriptor
    {
    }
}
