/*
 * Keeps four traffic-intensity toggles in line with the traffic level: none at 0.00, few at 0.33,
 * medium at 0.66, many at 1.00. The starting toggle comes from the exercise's TRAFFIC_INTENSITY
 * string. Once shown, the component follows the traffic service's change events, and a TRAFFIC
 * network error selects none. Availability depends on the scenario's HasTraffic flag, and an
 * unavailable component neither subscribes nor unsubscribes.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using System.Linq;
using System.Globalization;
using System;

namespace TellaDor.HUD
{
    /// <summary>
    /// HUD Component to setup the traffic intensity according to the pressed button.
    /// </summary>
    public class HCOM_PI_TrafficIntensity : InstructorHComponent
    {
        private HDES_PI_TrafficIntensity trafficIntensityDescriptor;
        [Inject] private IContextService _contextService;
        [Inject] private ITrafficService trafficService;
        [Inject] private INetworkMessageService networkMessageService;
        [Inject] private IConfiguration _configutation;

        /// <summary>
        /// Subscribes to traffic intensity changes and network errors.
        /// </summary>
        /// <param name="screenData"></param>
        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            // OnDisable checks the same flag before detaching, so both must see the same Available
            // value.
            if(!Available)
            {
                return;
            }

            trafficService.OnTrafficIntensityChanged += OnTrafficIntensityChanged;
            networkMessageService.onNetError += RestoreCurrentState;
        }

        /// <summary>
        /// Selects the toggle of the configured traffic intensity.
        /// </summary>
        /// <param name="screen"></param>
        /// <param name="descriptor"></param>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            trafficIntensityDescriptor = (HDES_PI_TrafficIntensity)descriptor;
            string trafficIntensityValue = string.Empty;

            // With the keyword from the receiving dictionary, sets the button state in case the instructor enter to the instructor view.
            if (_contextService.OriginalExerciseParameteres.TryGetValue("TRAFFIC_INTENSITY", out trafficIntensityValue))
            {
                switch (trafficIntensityValue){
                    case "0.00":
                        (trafficIntensityDescriptor.noneTrafficButton as Toggle).isOn = true;
                        break;
                    case "0.33":
                        (trafficIntensityDescriptor.fewTrafficButton as Toggle).isOn = true;
                        break;
                    case "0.66":
                        (trafficIntensityDescriptor.mediumTrafficButton as Toggle).isOn = true;
                        break;
                    case "1.00":
                        (trafficIntensityDescriptor.manyTrafficButton as Toggle).isOn = true;
                        break;
                    default:
                        (trafficIntensityDescriptor.noneTrafficButton as Toggle).isOn = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Parsing the fixed "0.00" always yields 0, so every TRAFFIC error selects the none
        /// toggle.
        /// </summary>
        void RestoreCurrentState(NetError obj)
        {
            float val;
            
            if (obj.Equals(NetError.TRAFFIC) && float.TryParse("0.00", NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out val))
            {
                OnTrafficIntensityChanged(val);
            }
        }

        /// <summary>
        /// Check which traffic level corresponds to the intensity and trigger the button as selected.
        /// </summary>
        /// <param name="trafficIntensity"></param>
        void OnTrafficIntensityChanged(float trafficIntensity)
        {
            // Uses exact float equality against the four parsed levels. A value such as 0.5
            // matches none of them and leaves the toggles unchanged.
            if (trafficIntensity.Equals(float.Parse("0.00", NumberStyles.Float, CultureInfo.InvariantCulture)))
            (trafficIntensityDescriptor.noneTrafficButton as Toggle).isOn = true;
            else
            if (trafficIntensity.Equals(float.Parse("0.33", NumberStyles.Float, CultureInfo.InvariantCulture)))
            (trafficIntensityDescriptor.fewTrafficButton as Toggle).isOn = true;
            else
            if (trafficIntensity.Equals(float.Parse("0.66", NumberStyles.Float, CultureInfo.InvariantCulture)))
            (trafficIntensityDescriptor.mediumTrafficButton as Toggle).isOn = true;
            else
            if (trafficIntensity.Equals(float.Parse("1.00", NumberStyles.Float, CultureInfo.InvariantCulture)))
            (trafficIntensityDescriptor.manyTrafficButton as Toggle).isOn = true;
        }

        /// <summary>
        /// Sets the availability from the traffic setting of the current scenario.
        /// </summary>
        protected override void CheckCategoryAvailability()
        {
            // Without a SCENARIO parameter, Available keeps its earlier value. First throws when
            // no scenario value equals the scene, and the flag is set only when HasTraffic is
            // exactly "1".
            string scene = string.Empty;
            if(_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
            {
                ExerciseParamValue scenarioValue = _configutation.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(scene));
                Available = scenarioValue.IsNotNull() && scenarioValue.HasTraffic.Equals("1");
            }
        }

        void OnDisable()
        {
            if(!Available)
            {
                return;
            }
            trafficService.OnTrafficIntensityChanged -= OnTrafficIntensityChanged;
            networkMessageService.onNetError -= RestoreCurrentState;
        }
    }
}
