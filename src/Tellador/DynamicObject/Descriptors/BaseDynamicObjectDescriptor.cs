using UnityEngine;

namespace Tellador.DynamicObject.Descriptors
{
    /// <summary>
    /// A dynamic object placed in the scene, with the name of the entity that stands for it in the
    /// Training Manager.
    /// </summary>
    public class BaseDynamicObjectDescriptor : MonoBehaviour
    {
        public string TMPlaceholderName;
    }
}
