using UnityEngine;

namespace Authoring.Core
{
    /// <summary>
    /// The lamps and barrier of a traffic light in the scenery, matched to its logic by ID.
    /// </summary>
    public class GraphicTrafficLight : MonoBehaviour
    {
        public int ID;
        public GameObject green;
        public GameObject yellow;
        public GameObject red;
        public GameObject barrier;
    }
}
