/*
 * Shows the live clutch pedal value as a filled pedal bar through the shared pedal handler.
 */
using UnityEngine;
using Zenject;
using static TellaDor.Services.DriverTargetService;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class HCOM_ClutchHandler : HCOM_PedalHandler
    {
        private HDES_ClutchDescriptor _descriptor;

        public HCOM_ClutchHandler(HDES_ClutchDescriptor clutchDescriptor)
        {
            _descriptor = clutchDescriptor;
        }

        /// <summary>
        /// The descriptor is found on the same GameObject and set before base initialization uses
        /// it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = GetComponent<HDES_ClutchDescriptor>();
            _pedalDescriptor = _descriptor;
            base.InitializeComponent(screen, descriptor);
        }
        
        void Update()
        {
            FillUpdate(mainVehicleInput.ClutchPedal());
        }
    }
}
