/*
 * Shows the live brake value as a filled pedal bar through the shared pedal handler.
 */
using UnityEngine;
using Zenject;
using static TellaDor.Services.DriverTargetService;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class HCOM_BrakeHandler : HCOM_PedalHandler
    {
        private HDES_BrakeDescriptor _descriptor;

        public HCOM_BrakeHandler(HDES_BrakeDescriptor brakeDescriptor)
        {
            _descriptor = brakeDescriptor;
        }

        /// <summary>
        /// Assigns the pedal descriptor before base initialization, which reads it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = GetComponent<HDES_BrakeDescriptor>();
            _pedalDescriptor = _descriptor;
            base.InitializeComponent(screen, descriptor);
        }
        
        void Update()
        {
            FillUpdate(mainVehicleInput.Brake());
        }
    }
}
