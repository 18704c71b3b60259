using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking
{
	/// <summary>
	/// Synchronizes the Rigidbody of a simulator vehicle between the server and remote clients.
	/// This is not a plain serialization of the transform: the body's physical properties and motion
	/// are written and read directly, without the Unity serialization methods.
	/// </summary>
	public partial class VehicleRigidbodySync : NetworkBehaviour
	{
		private ClientMoveCallback3D m_ClientMoveCallback3D;
		private Vector3 m_TargetSyncPosition;
		private Vector3 m_TargetSyncVelocity;
		private Quaternion m_TargetSyncRotation3D;
		private Vector3 m_TargetSyncAngularVelocity3D;
		private Vector3 m_PrevPosition;
		private Quaternion m_PrevRotation;
		private Vector3 m_PrevVelocity;

		[SerializeField]
		private float m_SendInterval = 0.1f;
		public float sendInterval
		{
			get { return m_SendInterval; }
			set { m_SendInterval = value; }
		}

		protected Rigidbody m_RigidBody3D;
		private float m_LastClientSyncTime;
		private float m_LastClientSendTime;
		protected NetworkWriter m_LocalTransformWriter;

		public ClientMoveCallback3D clientMoveCallback3D
		{
			get { return m_ClientMoveCallback3D; }
			set { m_ClientMoveCallback3D = value; }
		}

		public Rigidbody rigidbody3D
		{
			get { return m_RigidBody3D; }
		}

		public Vector3 targetSyncPosition
		{
			get { return m_TargetSyncPosition; }
		}

		public Vector3 targetSyncVelocity
		{
			get { return m_TargetSyncVelocity; }
		}

		public Quaternion targetSyncRotation3D
		{
			get { return m_TargetSyncRotation3D; }
		}

		void OnValidate()
		{
			// Negative values are clamped to 0, and 0 turns off periodic sending.
			if (m_SendInterval < 0) { m_SendInterval = 0; }
		}

		protected virtual void Awake ()
		{
			// get bound components and store in private vars
			m_RigidBody3D = GetComponent<Rigidbody>();

			m_PrevPosition = this.m_RigidBody3D.transform.position;
			m_PrevRotation = this.m_RigidBody3D.transform.rotation;
			m_PrevVelocity = Vector3.zero;

			// Only local-authority objects get a writer, because only SendTransform uses it.
			if (localPlayerAuthority)
			{
				m_LocalTransformWriter = new NetworkWriter();
			}
		}

		/// <summary>
		/// Called on the server when the VehicleSync simulator vehicle is actually created and spawned in the world.
		/// </summary>
		public override void OnStartServer()
		{
			m_LastClientSyncTime = 0;
		}

		/// <summary>
		/// Override this function to specify which channel the VehicleSync Object will use.
		/// <para>Uses the default unreliable channel.</para>
		/// </summary>
		/// <returns>The channel number to use for VehicleSync.</returns>
		public override int GetNetworkChannel()
		{
			return Channels.DefaultUnreliable;
		}

		/// <summary>
		/// Override this function to specify the send interval the VehicleSync Object will use.
		/// </summary>
		/// <returns>Returns the interval, in seconds, between sends of the vehicle data</returns>
		public override float GetNetworkSendInterval()
		{
			return m_SendInterval;
		}

		public override void OnStartAuthority()
		{
			m_LastClientSyncTime = 0;
		}

		/// <summary>
		/// Called on the server to send the data of the engine to the clients.
		/// </summary>
		public override bool OnSerialize(NetworkWriter writer, bool initialState)
		{
			// Delta updates start with a packed flag: 0 means no payload follows, 1 means the body
			// state follows. The initial state has no flag, and OnDeserialize reads it under the
			// same condition.
			if (!initialState)
			{
				if (syncVarDirtyBits == 0)
				{
					writer.WritePackedUInt32(0);
					return false;
				}
				writer.WritePackedUInt32(1);
			}
			
			SerializeMode3D(writer);

			return true;
		}

		void SerializeMode3D(NetworkWriter writer)
		{
			// After a client has synced, the server sends only position, velocity and rotation.
			// Otherwise it sends the full form with drag, mass and inertia. A leading bool tells the
			// reader which layout follows, as no reader knows whether the server has had a client sync.
			bool shortLayout = isServer && m_LastClientSyncTime != 0;
			writer.Write(shortLayout);
			if (shortLayout)
			{
				// Send latest server-calculated data so client can synchronize.

				writer.Write(m_TargetSyncPosition);
				writer.Write(m_RigidBody3D.velocity);
				writer.Write(m_TargetSyncRotation3D);
			}
			else
			{
				// Floats are widened to double, and UnserializeMode3D reads them back in this
				// exact order with ReadDouble.
				writer.Write((double)m_RigidBody3D.angularDrag);
				writer.Write((double)m_RigidBody3D.mass);
				writer.Write((double)m_RigidBody3D.drag);

				writer.Write(m_RigidBody3D.inertiaTensor);
				writer.Write(m_RigidBody3D.inertiaTensorRotation);

				writer.Write(m_RigidBody3D.position);
				writer.Write(m_RigidBody3D.velocity);
				writer.Write(m_RigidBody3D.rotation);
			}
			// Angular velocity ends both layouts and is read last, after the branch in
			// UnserializeMode3D.
			writer.Write(m_RigidBody3D.angularVelocity);

			m_PrevPosition = m_RigidBody3D.position;
			m_PrevRotation = m_RigidBody3D.transform.rotation;
			m_PrevVelocity = m_RigidBody3D.velocity;
		}


		//Data needs to be read in the order that it was written by the server.

		public override void OnDeserialize(NetworkReader reader, bool initialState)
		{
			// These are shifted from the last targets before reading, so the previous state trails
			// the newest received state by one update.
			m_PrevPosition = m_TargetSyncPosition;
			m_PrevRotation = m_TargetSyncRotation3D;
			m_PrevVelocity = m_TargetSyncVelocity;
			// Before any sync the target fields are unset, so the current transform is used
			// instead.
			if (m_LastClientSyncTime == 0) // To prevent setting prev time on first sync
			{
				m_PrevPosition = m_RigidBody3D.transform.position;
				m_PrevRotation = m_RigidBody3D.transform.rotation;
				m_PrevVelocity = Vector3.zero;
			}

			// Only the server can sync us.
			if (isServer && NetworkServer.localClientActive)
				return;

			// This is the flag written by OnSerialize. When it is 0 no payload follows and the
			// sync time stays unchanged.
			if (!initialState && reader.ReadPackedUInt32() == 0)
				return;

			UnserializeMode3D(reader, initialState);

			m_LastClientSyncTime = Time.time;
		}

		/// <summary>
		/// Decodes the data from the server to the remote simulator clients.
		/// </summary>
		void UnserializeMode3D(NetworkReader reader, bool initialState)
		{
			// The leading bool written by SerializeMode3D tells the layout. The full one is drag, mass
			// and inertia, then the short one; only the last branch takes them, the others pass over them.
			bool shortLayout = reader.ReadBoolean();
			if (!shortLayout && (this.hasAuthority || (isServer && (m_ClientMoveCallback3D != null))))
			{
				reader.ReadDouble();
				reader.ReadDouble();
				reader.ReadDouble();
				reader.ReadVector3();
				reader.ReadQuaternion();
			}
			// The owning side reads and discards the values so the reader moves past the payload.
			// Its own simulation keeps control of the body.
			if (this.hasAuthority)
			{
				Vector3 p = reader.ReadVector3();
				Vector3 v = reader.ReadVector3();
				Quaternion r = reader.ReadQuaternion();
				Vector3 av = reader.ReadVector3();

				return;
			}
			if (isServer && (m_ClientMoveCallback3D != null))
			{
				Vector3 p = reader.ReadVector3();
				Vector3 v = reader.ReadVector3();
				Quaternion r = Quaternion.identity;
				r = reader.ReadQuaternion();

				// The callback may change p, v and r through ref. Returning false rejects the
				// update before the angular velocity is read.
				if (m_ClientMoveCallback3D(ref p, ref v, ref r))
				{
					m_TargetSyncPosition = p;
					m_TargetSyncVelocity = v;
					m_TargetSyncRotation3D = r;
				}
				else
				{
					return;
				}
			}
			else
			{
				if (!shortLayout)
				{
					m_RigidBody3D.angularDrag = (float)reader.ReadDouble();
					m_RigidBody3D.mass = (float)reader.ReadDouble();
					m_RigidBody3D.drag = (float)reader.ReadDouble();

					m_RigidBody3D.inertiaTensor = (Vector3)reader.ReadVector3();
					m_RigidBody3D.inertiaTensorRotation = (Quaternion)reader.ReadQuaternion();
				}

				m_TargetSyncPosition = (Vector3)reader.ReadVector3();
				m_TargetSyncVelocity = (Vector3)reader.ReadVector3();
				m_TargetSyncRotation3D = (Quaternion)reader.ReadQuaternion();

				m_RigidBody3D.position = m_TargetSyncPosition;
				m_RigidBody3D.rotation = m_TargetSyncRotation3D;
				m_RigidBody3D.velocity = m_TargetSyncVelocity;
			}
			m_TargetSyncAngularVelocity3D = (Vector3)reader.ReadVector3();

			if (m_RigidBody3D == null)
			{
				return;
			}

			if (isServer && !isClient)
			{
				m_RigidBody3D.position = m_TargetSyncPosition;
				m_RigidBody3D.rotation = m_TargetSyncRotation3D;
				m_RigidBody3D.velocity = m_TargetSyncVelocity;
				return;
			}

			if (GetNetworkSendInterval() == 0)
			{
				m_RigidBody3D.position = m_TargetSyncPosition;
				m_RigidBody3D.velocity = m_TargetSyncVelocity;
				m_RigidBody3D.rotation = m_TargetSyncRotation3D;
				m_RigidBody3D.angularVelocity = m_TargetSyncAngularVelocity3D;
			}
			else
			{
				m_RigidBody3D.position = m_TargetSyncPosition;
				m_RigidBody3D.velocity = m_TargetSyncVelocity;
				m_RigidBody3D.rotation = m_TargetSyncRotation3D;
				m_RigidBody3D.angularVelocity = m_TargetSyncAngularVelocity3D;
				m_RigidBody3D.position = m_TargetSyncPosition;
				m_RigidBody3D.rotation = m_TargetSyncRotation3D;
			}
		}

		void FixedUpdate()
		{
			if (isServer)
			{
				FixedUpdateServer();
			}
			if (isClient)
			{
				FixedUpdateClient();
			}
		}

		void FixedUpdateServer()
		{
			// A dirty bit that is still set means the last state is not sent yet, so the bit is
			// not set again.
			if (syncVarDirtyBits != 0)
			{
				return;
			}

			if (!NetworkServer.active)
				return;

			if (!isServer)
				return;

			// A send interval of 0 turns off periodic dirty marking.
			if (GetNetworkSendInterval() == 0)
				return;

			SetDirtyBit(1);
		}

		void FixedUpdateClient()
		{
			// A time of 0 means no server state has arrived, so there is nothing to follow yet.
			if (m_LastClientSyncTime == 0)
				return;

			if (!NetworkServer.active && !NetworkClient.active)
				return;

			if (!isServer && !isClient)
				return;

			if (GetNetworkSendInterval() == 0)
			{
				return;
			}

			// The owner drives its own body and only sends its state.
			if (hasAuthority)
				return;


			InterpolateTransformMode3D();

			// Wheel colliders are turned off once, on the first followed step. wheelsOff keeps the
			// child search from running on every fixed step.
			if (isClient && !wheelsOff)
			{
				WheelCollider[] wheels = GetComponentsInChildren<WheelCollider>();
				if (wheels != null)
				{
					foreach (WheelCollider col in wheels)
					{
						col.gameObject.SetActive(false);
					}
				}
				wheelsOff = true;
			}
		}

		void InterpolateTransformMode3D()
		{
			// Velocity and rotation are applied on every fixed step. Position is set only when an
			// update is received.
			m_RigidBody3D.velocity = m_TargetSyncVelocity;
			m_RigidBody3D.rotation = m_TargetSyncRotation3D;
		}

		void Update()
		{
			if (!hasAuthority)
				return;

			if (!localPlayerAuthority)
				return;

			// it causes unnecessary overhead to read inpupt and update cached commands on
			// the server for a local player.

			if (NetworkServer.active)
				return;

			// Sends are rate-limited. With an interval of 0.1 there are at most about 10 sends per
			// second.
			if ((Time.time - m_LastClientSendTime) > GetNetworkSendInterval())
			{
				SendTransform();
				m_LastClientSendTime = Time.time;
			}
		}

		/// <summary>
		/// Sends the local vehicle data from the client to the server.
		/// </summary>
		[ClientAttribute]
		void SendTransform()
		{
			if (!NetworkClient.active)
			{
				Debug.LogWarning("[Client] function 'System.Void UnityEngine.Networking.VehicleRigidbodySync::SendTransform()' called on server");
				return;
			}
			if (ClientScene.readyConnection == null)
			{
				return;
			}

			// The message holds the type and netId, then the same payload as OnSerialize but
			// without the dirty flag.
			m_LocalTransformWriter.StartMessage(MsgType.LocalPlayerTransform);
			m_LocalTransformWriter.Write(netId);
			SerializeMode3D(m_LocalTransformWriter);

			if (m_RigidBody3D != null)
			{
				m_PrevPosition = m_RigidBody3D.position;
				m_PrevRotation = m_RigidBody3D.rotation;
				m_PrevVelocity = m_RigidBody3D.velocity;
			}
			else
			{
				m_PrevPosition = m_RigidBody3D.transform.position;
				m_PrevRotation = m_RigidBody3D.transform.rotation;
			}

			m_LocalTransformWriter.FinishMessage();

			ClientScene.readyConnection.SendWriter(m_LocalTransformWriter, GetNetworkChannel());
		}

		bool wheelsOff = false;
	}
} // namespace UnityEngine.Networking
