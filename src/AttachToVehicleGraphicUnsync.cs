/*
 * Keeps this object parented to the main vehicle's 3D model on every peer. The authority side
 * waits until the vehicle service reports a ready main vehicle, caches that model's network id in
 * lastId and sends it every NetUpdate through a Command that the server relays as a ClientRpc.
 * Other clients resolve the id to their local copy and reparent onto it, using the target's smoke
 * position as the local offset when it has one. When keepOn is set, non-authority copies also run
 * a loop that every 60 seconds resets local position or rotation that drifted past 1 unit or 5
 * degrees.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.Networking;
using VehicleDynamics;
using Zenject;

public class AttachToVehicleGraphicUnsync : NetAuthorityBehaviour
{
	[Inject] private IVehicleService vehicleService;

	/// <summary>
	/// On the authority this caches the vehicle id once; on other clients it records the parent
	/// already applied, so repeated RPCs with the same id do nothing.
	/// </summary>
	private NetworkInstanceId lastId = NetworkInstanceId.Invalid;
	public bool keepOn = false;

	#region Network
	protected override void NetStart()
	{
		base.NetStart();
		if (!keepOn)
			return;
		StartCoroutine(KeepOriented());
	}

	protected override void NetUpdate()
	{
		if (ObjectUtil.IsNull(vehicleService.MainVehicle) || !vehicleService.MainVehicle.IsReady)
			return;

		if (lastId == NetworkInstanceId.Invalid)
			lastId = vehicleService.MainVehicle.Model3D.GetComponent<NetworkIdentity>().netId;
		CmdSendParent(lastId);
	}

	[Command(channel = 5)]
	private void CmdSendParent(NetworkInstanceId id)
	{
		RpcReceiveParent(id);
	}

	[ClientRpc(channel = 5)]
	private void RpcReceiveParent(NetworkInstanceId id)
	{
		if (hasAuthority)
			return;
		SetParentship(id);
	}

	#endregion

	#region Parentship

	private void SetParentship(NetworkInstanceId id)
	{
		if (id == lastId)
			return;

		if (id == NetworkInstanceId.Invalid)
		{
			lastId = id;
			transform.parent = null;
			return;
		}

		// If the id has no local object yet, lastId stays unchanged, so a later RPC with the same
		// id tries again.
		GameObject localObject = ClientScene.FindLocalObject(id);
		if (ObjectUtil.IsNull(localObject))
			return;
		lastId = id;
		Vector3 position = Vector3.zero;
		if (ObjectUtil.IsNotNull(localObject.GetComponent<OverHeatSmokeDescriptor>()))
			position = localObject.GetComponent<OverHeatSmokeDescriptor>().smokePosition;
		SetParent(localObject, position);
	}

	private void SetParent(GameObject localObject, Vector3 position)
	{
		transform.parent = localObject.transform;
		transform.localPosition = position;
		transform.localRotation = Quaternion.identity;
	}

	private IEnumerator KeepOriented()
	{
		WaitForSeconds seconds = new WaitForSeconds(60f);
		while (true)
		{
			if (hasAuthority)
				yield break;

			if (ObjectUtil.IsNull(transform.parent))
				yield return seconds;
			SetToIdentity();

			yield return seconds;
		}
	}

	private void SetToIdentity()
	{
		if (Vector3.Distance(transform.localPosition, Vector3.zero) > 1f)
			transform.localPosition = Vector3.zero;

		if (Quaternion.Angle(transform.localRotation, Quaternion.identity) > 5f)
			transform.localRotation = Quaternion.identity;
	}
	#endregion

	#region Config
	protected override bool ShouldAddBehaviour()
	{
		return ObjectUtil.IsNotNull(GetComponent<MultiTag>()) && GetComponent<MultiTag>().Tags.Contains(Tags.SetParentSync);
	}

	protected override void AddBehaviourToGameObject()
	{
		NetworkTransform networkTransform = GetComponent<NetworkTransform>();
		if(ObjectUtil.IsNotNull(networkTransform))
			DestroyImmediate(networkTransform, true);
	}

	protected override void DefaultConfiguration()
	{
		sendRate = 1;
	}
	#endregion
}
