/*
 * Returns the strings that ReflectionUtils.GetAllStaticFields yields for the MenuKey type.
 */
using System.Collections.Generic;
using VehicleDatabase.DataModel;

namespace VehicleDatabase
{
	public static class VehicleDatabaseHelper
	{
		public static List<string> GetAllMenuKeys()
		{
			return ReflectionUtils.GetAllStaticFields<string>(typeof(MenuKey));
		}
	}
}
