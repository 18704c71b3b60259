// Stand-in for UnityEngine.Networking (UNet): the matchmaking and network id namespaces.
namespace UnityEngine.Networking.Match
{
}

namespace UnityEngine.Networking.Types
{
}
