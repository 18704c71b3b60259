using UnityEngine;

namespace Authoring.Core
{
    /// <summary>
    /// A level crossing of the scenery: the lane its trains run on (-1 for none); its lights are
    /// its GraphicTrafficLight children.
    /// </summary>
    public class LevelCrossingDescriptor : MonoBehaviour
    {
        public int lane = -1;
    }
}
