/*
 * Base for HUD pedal bars: a subclass assigns the pedal descriptor and then calls
 * InitializeComponent, which caches the main vehicle's input and the bar height, hides the target
 * band and sets the neutral colour. SetObjetive then shows a target band between normalized
 * bounds, and FillUpdate sets the fill and, while the band is visible, colours it right or wrong.
 */
using UnityEngine;
using Zenject;
using static TellaDor.Services.DriverTargetService;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class HCOM_PedalHandler : AbstractHComponent
    {
        #region injection services
        [Inject]
        protected IVehicleService vehicleService;
        #endregion
        
        protected IVehicleInput mainVehicleInput;
        protected HDES_PedalDescriptor _pedalDescriptor;

        /// <summary>
        /// Height of the target's parent rect, the scale for normalized values.
        /// </summary>
        private float _height;
        private float _valueMaxNormalized;
        private float _valueMinNormalized;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            mainVehicleInput = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();
            _height = _pedalDescriptor.TargetTransform.parent.GetComponent<RectTransform>().rect.height;
            _pedalDescriptor.TargetTransform.gameObject.SetActive(false);
            _pedalDescriptor.FillImage.color = _pedalDescriptor.NeutralColor;
            base.InitializeComponent(screen, descriptor);
        }

        public override void ShowComponent(object screenData)
        {
        }

        public void SetObjetive(TargetKey targetRange, float minValue, float maxValue)
        {
            _pedalDescriptor.TargetTransform.gameObject.SetActive(true);
            _valueMinNormalized = minValue;
            _valueMaxNormalized = maxValue;
            RectTransform targetTransform = _pedalDescriptor.TargetTransform.GetComponent<RectTransform>();
            // With height 200, min 0.25 and max 0.75: bottom inset 50, top inset -50, a band 100
            // high, and range 50 puts the up and down markers 50 above and below its centre.
            float min = _height * minValue;
            float max = - _height*(1- maxValue);
            targetTransform.offsetMin = new Vector2(targetTransform.offsetMin.x, min);
            targetTransform.offsetMax = new Vector2(targetTransform.offsetMax.x, max);
            float range = (_height-min+max)/2;
            _pedalDescriptor.UpTargetTransform.localPosition = new Vector2(_pedalDescriptor.UpTargetTransform.localPosition.x, range);
            _pedalDescriptor.DownTargetTransform.localPosition = new Vector2(_pedalDescriptor.DownTargetTransform.localPosition.x, -range);
            _pedalDescriptor.TargetTransform.GetComponent<UnityEngine.UI.Image>().color = _pedalDescriptor.TargetColor;
        }

        protected virtual void FillUpdate(float value)
        {
            _pedalDescriptor.FillImage.fillAmount = value;
            if (!_pedalDescriptor.TargetTransform.gameObject.activeSelf)
                return;
            // Bounds are exclusive: a value equal to either counts as wrong.
            if (value > _valueMinNormalized && value < _valueMaxNormalized)
            {
                _pedalDescriptor.FillImage.color = _pedalDescriptor.RightColor;
            }
            else
            {
                _pedalDescriptor.FillImage.color = _pedalDescriptor.WrongColor;
            }
        }
    }
}
