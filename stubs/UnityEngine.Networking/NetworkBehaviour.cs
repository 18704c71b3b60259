// Stand-in for UnityEngine.Networking (UNet): the networked behaviour base.
namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
    }
}
