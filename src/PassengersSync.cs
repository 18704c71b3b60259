using UnityEngine.Networking;
/// <summary>
/// The passengers' state on the network: whether each passenger is on board.
/// </summary>
public class PassengersSync : NetworkBehaviour
{
    public struct PassengerStatus
    {
        public bool status;
    }
}
