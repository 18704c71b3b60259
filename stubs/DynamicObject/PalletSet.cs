// Stand-in for the pallet and dynamic-object package: a pallet set, the part of a dynamic object a lifter loads.
using UnityEngine;

namespace Tellador.DynamicObject.AGX
{
    public class PalletSet : MonoBehaviour
    {
    }
}
