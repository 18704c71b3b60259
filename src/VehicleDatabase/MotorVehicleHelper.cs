/*
 * Loads a motor vehicle by id from the user data and exposes it both as a typed property and as
 * the base item.
 */
using VehicleDatabase.DataModel;
using VehicleBuilder;

namespace VehicleDatabase
{
	public class MotorVehicleHelper : VehicleHelper
	{
		public MotorVehicle MotorVehicle { get; private set; }

		public override void Init(UserData userData, int id)
		{
			this.MotorVehicle = userData.motorVehicles.GetById(id);
			base.item = this.MotorVehicle;
		}
	}
}
