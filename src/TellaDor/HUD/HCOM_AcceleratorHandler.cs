/*
 * Shows the live throttle value as a filled pedal bar, relying on the shared pedal handler for
 * sizing, the target band and colours.
 */
using UnityEngine;
using Zenject;
using static TellaDor.Services.DriverTargetService;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class HCOM_AcceleratorHandler : HCOM_PedalHandler
    {
        private HDES_AcceleratorDescriptor _acceleratorDescriptor;

        public HCOM_AcceleratorHandler(HDES_AcceleratorDescriptor acceleratorDescriptor)
        {
            _acceleratorDescriptor = acceleratorDescriptor;
        }

        /// <summary>
        /// Base initialization reads the pedal descriptor, so it is assigned first.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _acceleratorDescriptor = GetComponent<HDES_AcceleratorDescriptor>();
            _pedalDescriptor = _acceleratorDescriptor;
            base.InitializeComponent(screen, descriptor);
        }
        
        void Update()
        {
            FillUpdate(mainVehicleInput.Throttle());
        }
    }
}
