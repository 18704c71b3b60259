/*
 * Checks the vehicle database through the running services. The Car entry published on the data
 * bus must be the vehicle service's StaticInfo. Every menu key must resolve to its own entry, and
 * a new collection must number its entries from zero.
 */
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.SimulatorModes;
using VehicleDatabase;
using VehicleDatabase.DataModel;
using VehicleDynamics;
using Xunit;

namespace Tests
{
    public class VehicleDatabaseTests : EngineTest
    {
        [Fact]
        public void TheBusCarriesTheCarsDatabaseEntryAsItsStaticInfo()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");

            var info = Resolve<IDataBusService>().Read<UserVehicleHelper>(DataBusKey.VehicleStaticInfo);
            // The bus holds the same instance as the vehicle service, not a copy.
            Assert.Same(Resolve<IVehicleService>().StaticInfo, info);
            Assert.Equal("Car", info.MenuKey);
            Assert.Equal(0, info.MotorVehicle.Id);
            Assert.Empty(info.Trailers);
            Assert.False(info.IsBus());
            Assert.NotNull(info.HudData);
            Assert.Contains(InfractionId.WrongGearShift, info.InfractionFilter.ApplicableInfractions);
            Assert.Null(info.CameraData);
        }

        [Fact]
        public void EveryMenuKeyFindsItsVehicleAndAnUnknownOneNone()
        {
            Start(Mode.Debug, "SCENARIO=Circuit");
            var database = Resolve<IVehicleDatabaseService>();
            foreach (var key in VehicleDatabaseHelper.GetAllMenuKeys())
            {
                Assert.Equal(key, database.GetByMenuKey(key).MenuKey);
            }
            // An unknown menu key returns null, but an unknown id throws VehicleDatabaseException.
            Assert.Null(database.GetByMenuKey("Spaceship"));
            Assert.Throws<VehicleDatabaseException>(() => database.GetById(99));

            var vehicles = new UserVehicleCollection();
            vehicles.Create();
            var second = vehicles.Create();
            // Create numbers entries in order, so the second one gets id 1. Its name then works as
            // the menu key that finds it.
            Assert.Equal(1, second.id);
            Assert.Same(second, vehicles.GetByMenuKey(second.name));
        }
    }
}
