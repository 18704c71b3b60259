using HutongGames.PlayMaker;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// The instructor's obstacle distance: the traffic events take place at it from now on, and the
    /// instructor's stations are told it.
    /// </summary>
    [ActionCategory("Traffic")]
    public class SetObstacleDistanceAction : PIEventAction
    {
        public float Distance;
        public FsmFloat ObstacleDistance;

        [Inject] private INetworkMessageService _networkMessageService;

        protected override void OnPressed(InputEventData eventData)
        {
            Debug.Log("[PI] obstacle distance " + Distance + " m");
            ObstacleDistance.Value = Distance;
            _networkMessageService.ServerSendMessageToOthers(NetMessageType.PI_SPAWNDISTANCE, new CrossingSpawnDistanceNetMessage(Distance));
        }
    }
}
