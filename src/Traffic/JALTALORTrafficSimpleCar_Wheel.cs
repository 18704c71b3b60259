using UnityEngine;

namespace Assets.platform.traffic.Core.iTS.Simple_Car_Physics.Scripts
{
    /// <summary>
    /// A traffic car wheel.
    /// </summary>
    public class JALTALORTrafficSimpleCar_Wheel : MonoBehaviour
    {
        public void Initialize()
        {
            enabled = true;
        }
    }
}
