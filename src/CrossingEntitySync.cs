/*
 * Relays a crossing entity's stop to other clients once. The authority side watches
 * CrossingEntityMovement.Stop and, the first time it is true, sends CmdStop; the server relays
 * RpcStop, and non-authority copies that are not yet stopped call StopAnimation.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CrossingEntitySync : NetAuthorityBehaviour
{
	[SerializeField] private CrossingEntityMovement crossingEntityMovement;

	private bool stop;

	#region Network
	protected override void NetUpdate()
	{
		if (!stop && crossingEntityMovement.Stop)
		{
			CmdStop();
			stop = true;
		}
	}
	
	[Command(channel = 3)]
	private void CmdStop()
	{
		RpcStop();
	}

	[ClientRpc(channel = 3)]
	private void RpcStop()
	{
		if (hasAuthority || crossingEntityMovement.Stop)
			return;
		crossingEntityMovement.StopAnimation();
	}
	#endregion

	#region Config
	protected override bool ShouldAddBehaviour()
	{
		return ObjectUtil.IsNotNull(GetComponent<CrossingEntityMovement>());
	}

	protected override void AddBehaviourToGameObject()
	{
		crossingEntityMovement = GetComponent<CrossingEntityMovement>();
	}

	protected override void DefaultConfiguration()
	{
		sendRate = 3;
	}
	#endregion
}
