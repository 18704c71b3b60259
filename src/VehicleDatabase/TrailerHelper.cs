/*
 * Loads a trailer by id from the user data and exposes it both as a typed property and as the base
 * item.
 */
using UnityEngine;
using VehicleDatabase.DataModel;
using VehicleBuilder;

namespace VehicleDatabase
{
	public class TrailerHelper : VehicleHelper
	{
		public Trailer Trailer { get; private set; }

		public override void Init(UserData userData, int id)
		{   
			this.Trailer = userData.trailers.GetById(id);
			base.item = this.Trailer;
		}
	}
}
