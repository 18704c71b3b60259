namespace UnityEngine.Networking
{
	/// <summary>
	/// Checks a client's move on the server; it may change the values and returns false to reject them.
	/// </summary>
	public delegate bool ClientMoveCallback3D(ref Vector3 position, ref Vector3 velocity, ref Quaternion rotation);
}
