/*
 * Rotates two inclinometer needles by the vehicle's pitch and roll from the bus, clamped to ±50.
 * InitializeComponent destroys the panel when the main vehicle's pickup component has
 * activeInclinometer off; otherwise it caches the descriptor and subscribes. OnEnable and
 * OnDisable keep the subscriptions in step with the object's active state.
 */
using TellaDor.Vehicles;
using UnityEngine;

namespace TellaDor.HUD
{
    public class PPInclinometerHandler : GenericPanelHandler
    {
        private HDES_IG_InclinometerPanel _descInclinometerPanel;

        /// <summary>
        /// Unity defers Destroy to the end of the frame, and the early return skips subscribing, so
        /// a panel being removed never registers handlers; otherwise the descriptor is cached
        /// before subscribing because the handlers dereference it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            if (!vehicleService.MainVehicle.GetComponentInVehicle<UserVehiclePickup>().activeInclinometer)
            {
                Object.Destroy(gameObject);
                return;
            }
            _descInclinometerPanel = (HDES_IG_InclinometerPanel)descriptor;
            SubscribeToBus();
            SetInitialValues();
        }


        protected override void SetInitialValues()
        {
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.Pitching, SetPitching);
            databus.SubscribeOnChangeValue(DataBusKey.Rolling, SetRolling);
            
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.Pitching, SetPitching);
            databus.UnsubscribeOnChangeValue(DataBusKey.Rolling, SetRolling);
        }

        private void SetPitching(DataBusObject dataBusObject)
        {
            var pitching = (float) dataBusObject.Value;
            // Clamps the value to ±50 before rotating, e.g. 70 becomes 50 and the needle turns to
            // -50 on z, because the sign is flipped.
            if (pitching > 50)
            {
                pitching = 50;
            } else if (pitching < -50)
            {
                pitching = -50;
            }
            _descInclinometerPanel.Pitching.transform.rotation = Quaternion.Euler(new Vector3(0, 0, pitching * -1));
        }

        private void SetRolling(DataBusObject dataBusObject)
        {
            var rolling = (float) dataBusObject.Value;
            // Applies the same clamp and sign flip as pitching, this time to the roll needle's
            // rectTransform.
            if (rolling > 50)
            {
                rolling = 50;
            } else if (rolling < -50)
            {
                rolling = -50;
            }
            _descInclinometerPanel.Rolling.rectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, rolling * -1));

        }

        private void OnEnable()
        {
            // Subscribes again when an initialized panel is enabled after being disabled.
            if (_descInclinometerPanel == null)
                return;
            // Unsubscribing first keeps a handler from being registered twice when it is already
            // subscribed.
            UnsubscribeToBus();
            SubscribeToBus();
        }

        private void OnDisable()
        {
            // Drops the bus handlers while the panel is disabled, and OnEnable restores them.
            UnsubscribeToBus();
        }
    }
}
