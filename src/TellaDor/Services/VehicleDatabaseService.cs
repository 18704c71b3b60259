/*
 * Serves user vehicles from the vehicle database file, which is parsed once on first access and
 * kept for the service's lifetime; each lookup wraps the data in a new UserVehicleHelper.
 */
using System.IO;
using UnityEngine;
using VehicleDatabase;
using VehicleDatabase.DataModel;

namespace TellaDor.Services
{
    /// <summary>
    /// Reads the vehicle database from "VehicleDatabase.xml" in the streaming assets the first time
    /// it is asked.
    /// </summary>
    public class VehicleDatabaseService : IVehicleDatabaseService
    {
        public const string FileName = "VehicleDatabase.xml";

        private UserData _userData;

        /// <summary>
        /// Parsing happens on the first GetById or GetByMenuKey; a null parse result is not kept,
        /// so the next access parses again.
        /// </summary>
        private UserData Data => _userData ?? (_userData = XMLUtils.ParseMessageFromFile<UserData>(Path.Combine(Application.streamingAssetsPath, FileName)));

        public UserVehicleHelper GetById(int id)
        {
            var helper = new UserVehicleHelper();
            helper.Init(Data, id);
            return helper;
        }

        public UserVehicleHelper GetByMenuKey(string menuKey)
        {
            var userVehicle = Data.userVehicles.GetByMenuKey(menuKey);
            // An unknown menu key gives null instead of a helper, which VehicleService treats as a
            // setup failure.
            return userVehicle == null ? null : GetById(userVehicle.id);
        }
    }
}
