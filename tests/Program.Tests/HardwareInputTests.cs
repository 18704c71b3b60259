using Rewired;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using Xunit;

namespace Tests
{
    public class HardwareInputTests : EngineTest
    {
        private static int Id(string action) => ReInput.mapping.GetAction(action).id;

        private static void Cockpit(BabelSignal signal, float value, int frames = 1)
        {
            BabelInput.SetValue(signal, value);
            Run(frames);
        }

        [Fact]
        public void TheCarDrivesFromTheCockpit()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            var car = (Vehicle)Resolve<IVehicleService>().MainVehicle.Dynamics;
            Cockpit(BabelSignal.Key2, 1);
            Cockpit(BabelSignal.Key2, 0);
            Cockpit(BabelSignal.Clutch, 1, 5);
            Cockpit(BabelSignal.GearUp, 1);
            Cockpit(BabelSignal.GearUp, 0);
            Cockpit(BabelSignal.Clutch, 0);
            Cockpit(BabelSignal.Throttle, 1, 30);

            Assert.Equal(1, car.Gear());
            Assert.True(car.SpeedInKilometersPerHour() > 3f);
            Assert.Equal(0f, Resolve<IInputService>().GetAxis(Id("Steer")));
            Cockpit(BabelSignal.Wheel, 0.25f);
            Assert.Equal(-0.5f, Resolve<IInputService>().GetAxis(Id("Steer")));
        }

        [Fact]
        public void AFalseEventIsAOneUpdatePressAndAnOnScreenAxisHolds()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            var input = Resolve<IInputService>();
            Resolve<FalseEventsControllerForRewired>().ThrowsAction(Id("Warning"));
            Resolve<FalseEventsControllerForRewired>().ThrowsAction(Id("Warning"));
            Resolve<OnGUIControllerForRewired>().SetAction(ReInput.mapping.GetAction("Brake"), 0.5f);
            Resolve<OnGUIControllerForRewired>().SetAction(ReInput.mapping.GetAction("Belt"), true);
            EngineLoop.Step();
            Assert.True(input.GetButton(Id("Warning")));
            Assert.True(input.GetButton(Id("Belt")));
            Run(3);
            Assert.False(input.GetButton(Id("Warning")));
            Assert.False(input.GetButton(Id("Belt")));
            Assert.Equal(0.5f, input.GetAxis(Id("Brake")));
        }

        [Fact]
        public void TheDialAccumulatesItsRateClampedAndOtherAxesPassThrough()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            var input = Resolve<IInputService>();
            ReInput.controllers.CustomControllers[0].SetAxisValue(278, 1f);
            Set("Throttle", 0.7f);
            float first = input.GetAxis(278);
            Assert.Equal(Time.deltaTime, first, 4);
            Assert.Equal(2 * Time.deltaTime, input.GetAxis(278), 4);
            Assert.Equal(0.7f, input.GetAxis(Id("Throttle")));
            for (int i = 0; i < 200; i++)
            {
                input.GetAxis(278);
            }
            Assert.Equal(1f, input.GetAxis(278));
            ReInput.controllers.CustomControllers[0].SetAxisValue(278, -1f);
            EngineLoop.Step();
            Assert.Equal(1f - Time.deltaTime, input.GetAxis(278), 4);
        }
    }
}
