/*
 * Binds the light images of the HDES_PP_Lights on the same object to their bus keys and redraws
 * them on each change through ApplyOnPanel. DisplayIndicators shows live values, and
 * ForceDisplayIndicators switches every light lamp together. The blinkers are left out of the key
 * map and are passed to CheckBlinkers every frame instead.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class PPLightsHandler : MSPLightsHandler
    {
        private HDES_PP_Lights _descLights;

        /// <summary>
        /// _descLights is fetched before base.InitializeComponent so that InitDict can read it
        /// during the base initialization.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLights = GetComponent<HDES_PP_Lights>();
            base.InitializeComponent(screen, descriptor);
        }

        /// <summary>
        /// Maps one image per key. WarningLights is mapped but the two blinker keys are not, so
        /// their bus changes do not reach ApplyOnPanel here.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.BeamLights, _descLights.BeamLights);
            AddSprite(DataBusKey.FrontFogLights, _descLights.FrontFogLights);
            AddSprite(DataBusKey.RearFogLights, _descLights.RearFogLights);
            AddSprite(DataBusKey.WarningLights, _descLights.Warning);
            AddSprite(DataBusKey.FullBeamLights, _descLights.FullBeamLights);
            AddSprite(DataBusKey.PositionLights, _descLights.PositionLights);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.PositionLights, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.PositionLights, ApplyOnPanel);
        }

        /// <summary>
        /// state is the default for keys missing from the bus, so DisplayIndicators(false) leaves
        /// any light that was never written dark.
        /// </summary>
        protected override void DisplayIndicators(bool state)
        {
            SetActive(_descLights.BeamLights, GetValue<bool>(DataBusKey.BeamLights, state));
            SetActive(_descLights.FrontFogLights, GetValue<bool>(DataBusKey.FrontFogLights, state));
            SetActive(_descLights.RearFogLights, GetValue<bool>(DataBusKey.RearFogLights, state));
            SetActive(_descLights.FullBeamLights, GetValue<bool>(DataBusKey.FullBeamLights, state));
            SetActive(_descLights.PositionLights, GetValue<bool>(DataBusKey.PositionLights, state));
            SetActive(_descLights.LeftBlinker, GetValue<bool>(DataBusKey.LeftBlinkerLights, state));
            SetActive(_descLights.RightBlinker, GetValue<bool>(DataBusKey.RightBlinkerLights, state));
            SetActive(_descLights.Warning, GetValue<bool>(DataBusKey.WarningLights, state));
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            SetActive(_descLights.BeamLights, state);
            SetActive(_descLights.FrontFogLights, state);
            SetActive(_descLights.RearFogLights, state);
            SetActive(_descLights.FullBeamLights, state);
            SetActive(_descLights.PositionLights, state);
            SetActive(_descLights.LeftBlinker, state);
            SetActive(_descLights.RightBlinker, state);
            SetActive(_descLights.Warning, state);
        }

        /// <summary>
        /// Unity calls Update once per frame, so the blinker images reach CheckBlinkers every
        /// frame, whatever the bus is doing.
        /// </summary>
        void Update()
        {
            CheckBlinkers(_descLights.LeftBlinker, _descLights.RightBlinker);
        }
    }
}
