/*
 * A database collection of user vehicles: each new entry takes its name as its menu key, and
 * entries can be looked up by that key.
 */
using System;
using System.Linq;
using UnityEngine;
using Sirenix.Serialization;
using VehicleDatabase.DataModel;

namespace VehicleDatabase.DataModel
{
	[Serializable]
	public class UserVehicleCollection : DatabaseCollection<UserVehicle>
	{
		public override UserVehicle Create()
		{
			UserVehicle uv = base.Create();
			uv.key = uv.name;
			return uv;
		}
		
		public UserVehicle GetByMenuKey(string menuKey)
		{
			// Returns null when no entry has that key; with duplicate keys, the first one wins.
			return this.FirstOrDefault(us => us.key == menuKey);
		}
	}
}
