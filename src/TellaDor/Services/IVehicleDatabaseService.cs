using VehicleDatabase;

namespace TellaDor.Services
{
    /// <summary>
    /// The vehicle database: the user vehicles by id and by menu key.
    /// </summary>
    public interface IVehicleDatabaseService
    {
        UserVehicleHelper GetById(int id);

        /// <summary>
        /// The user vehicle under the menu key, or null when there is none.
        /// </summary>
        UserVehicleHelper GetByMenuKey(string menuKey);
    }
}
