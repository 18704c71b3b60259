using UnityEngine;

namespace Assets.platform.traffic.Core.iTS.Simple_Car_Physics.Scripts
{
    /// <summary>
    /// A traffic car wheel and the model wheel it turns.
    /// </summary>
    public class JALTALORTrafficSimpleCar_Wheel : MonoBehaviour
    {
        public Transform VisualWheelTransform;

        public void Initialize()
        {
            enabled = true;
        }
    }
}
