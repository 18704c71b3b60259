/*
 * Shows and hides the pedal indication panel in response to pedal indication messages. It also
 * forwards driver targets for the accelerator, clutch and brake to pedal handler components on the
 * same object. The handler map is filled only in ShowComponent, so target changes that arrive
 * earlier find no handler and are dropped.
 */
using System.Collections.Generic;
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PedalIndicationPanel : AbstractHComponentWithMessagingSupport
    {
        /// <summary>
        /// Keyed by pedal and filled in ShowComponent.
        /// </summary>
        private Dictionary<DriverTargetService.TargetKey, HCOM_PedalHandler> _handlers =
            new Dictionary<DriverTargetService.TargetKey, HCOM_PedalHandler>();

        [Inject] private IDriverTargetService _driverTargetService;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _driverTargetService.OnTargetChange += DriverTargetServiceOnTargetChange;
            base.InitializeComponent(screen, descriptor);
        }

        public override void ShowComponent(object screenData)
        {
            // Dictionary.Add rejects an existing key, so this expects a single call per instance.
            _handlers.Add(DriverTargetService.TargetKey.Accelerator, GetComponent<HCOM_AcceleratorHandler>());
            _handlers.Add(DriverTargetService.TargetKey.Clutch, GetComponent<HCOM_ClutchHandler>());
            _handlers.Add(DriverTargetService.TargetKey.Brake, GetComponent<HCOM_BrakeHandler>());
            
            // The panel stays hidden until a PedalIndicationMessageData message arrives.
            gameObject.SetActive(false);
        }

        public override void ShowMessage(IHUDMessage message)
        {
            if (message is PedalIndicationMessageData)
            {
                HUDTools.SetActive(gameObject, true);
            }
        }

        public override void HideMessage(IHUDMessage message)
        {
            if (message is PedalIndicationMessageData)
            {
                HUDTools.SetActive(gameObject, false);
            }
        }

        /// <summary>
        /// The cast runs before the lookup, so every target value must be a range, even for keys
        /// without a handler, which are then skipped.
        /// </summary>
        private void DriverTargetServiceOnTargetChange(DriverTargetService.TargetKey targetType, ITargetValue targetValue)
        {
            var value = (RangeTargetValue)targetValue;
            
            if (_handlers.TryGetValue(targetType, out var handler))
            {
                handler.SetObjetive(targetType, value.MinValue, value.MaxValue);
            }
        }

        private void OnDestroy()
        {
            _driverTargetService.OnTargetChange -= DriverTargetServiceOnTargetChange;
        }
    }
}
