/*
 * An abstract base: each subclass's Init loads a record by id and stores it in item, which Id,
 * IsBus and SerializedSettings then read. It also declares the database exception type.
 */
using System;
using VehicleDatabase.DataModel;
using VehicleBuilder;
using VehicleDynamics;

namespace VehicleDatabase
{
	public abstract class VehicleHelper
	{
		/// <summary>
		/// Null until a subclass's Init assigns it; every member here dereferences it.
		/// </summary>
		protected ItemWithVariables item;

		public int Id
		{
			get
			{ return this.item.id; }
		}

		public bool IsBus()
		{
			// True when the values report an entry with the IsBus id; the stored value itself is
			// not read.
			return this.item.values.ExistsId((int)VehicleBuilder.ItemId.IsBus);
		}

		public SerializedSettings SerializedSettings
		{
			get { return (this.item.values.Exists((int)VehicleBuilder.ItemId.SerializedSettings)) ? (this.item.values.ReadObject((int)VehicleBuilder.ItemId.SerializedSettings)) as SerializedSettings : null; }
		}

		public abstract void Init(UserData userData, int id);
	}

	public class VehicleDatabaseException : Exception
	{
		public VehicleDatabaseException(string msg) : base(msg) { }
	}
}
