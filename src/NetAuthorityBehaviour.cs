using UnityEngine.Networking;

/// <summary>
/// Base of the behaviours that act on the side that has authority over the network state.
/// </summary>
public class NetAuthorityBehaviour : NetworkBehaviour
{
    public virtual void Start()
    {
    }
}
