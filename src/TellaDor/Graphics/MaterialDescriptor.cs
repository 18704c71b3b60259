using UnityEngine;

namespace TellaDor.Graphics
{
    /// <summary>
    /// Marks a part of a model whose materials are created from templates when it is instantiated.
    /// </summary>
    public class MaterialDescriptor : MonoBehaviour
    {
    }
}
