/*
 * Base for round dashboard gauges. It builds a dial's needle, numbered labels and separator ticks
 * from the vehicle's serialized gauge settings, can draw a target band, and switches the dial's
 * label colors with light state. A subclass sets _dashboardDescriptor and _targetKey and then
 * calls InitializeComponent. Through the overridable GetSerializedSetting, that call fills
 * _dashboardSettings before the needle and labels read it. CreateLabels derives _sectorAngle, the
 * dial degrees per 1000 value units, which the target band and subclasses reuse. Data bus
 * subscriptions for lights, ignition key and engine state feed CheckState, which recolors every
 * label and separator image created here.
 */
using System.Collections.Generic;
using VehicleDynamics;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public abstract class HCOM_DashboardHandler : AbstractHComponent
    {
        [Inject] private IDataBusService _dataBusService;
        [Inject] protected IVehicleService vehicleService;
        [Inject] private ICoroutineService _coroutineService;
        [Inject] private IDriverTargetService _driverTargetService;

        /// <summary>
        /// Animates the needle; it is built in InitializeComponent with a fallback velocity of 5
        /// and closed in OnDestroy.
        /// </summary>
        protected NeedleHandler _needleHandler;
        
        /// <summary>
        /// Assigned by the subclass's GetSerializedSetting override, and read by every later
        /// initialization step.
        /// </summary>
        protected VehicleSerializedSettings.Settings _dashboardSettings;

        protected HDES_Dashboard _dashboardDescriptor;
        protected DriverTargetService.TargetKey _targetKey;
        
        /// <summary>
        /// Every label text, label image and separator image cloned by CreateLabels, kept so that
        /// SetLightsBackground can recolor them together.
        /// </summary>
        private List<Text> _textLabelTemplate = new List<Text>();
        private List<Image> _imageLabelTemplate = new List<Image>();
        private List<Image> _imageseparatorTemplate = new List<Image>();

        private float _value = 0f;
        /// <summary>
        /// _labelAmount counts numbered steps along the dial; _totalLabelAmount counts those steps
        /// plus the separators between them, as computed in CalculateLabels.
        /// </summary>
        private int _labelAmount = 10;
        private int _totalLabelAmount = 10;
        
        /// <summary>
        /// Top of the dial scale. It starts as the setting's ValueMax, but a subclass may lower it
        /// after the base GetSerializedSetting runs.
        /// </summary>
        protected int _valueMax;
        /// <summary>
        /// Scale divisor paired with the 1000 in the _sectorAngle formula: a value divided by it
        /// and multiplied by _sectorAngle gives degrees from the zero angle.
        /// </summary>
        protected float _percentage = 1000f;
        protected float _sectorAngle;

        /// <summary>
        /// Number of separator ticks between two numbered labels.
        /// </summary>
        private int _separatorsCount;
        
        /// <summary>
        /// Latest states from the data bus handlers; _lastOn is the color state last applied, which
        /// lets SetLightsBackground skip repeats.
        /// </summary>
        private bool _isEngineRunning;
        private int _keyState;
        private bool _isAnyLight;
        private bool _lastOn;
        
        /// <summary>
        /// Order matters: settings are read before the needle and labels use them, CalculateLabels
        /// sets the counts that CreateLabels loops over, and CreateLabels computes _sectorAngle.
        /// The target graphic starts hidden and is shown only by the first matching target change.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _needleHandler = new NeedleHandler(5f, _dataBusService, _coroutineService);

            if (_dashboardDescriptor._hasTarget)
            {
                _driverTargetService.OnTargetChange += DriverTargetServiceOnTargetChange;
            }
            
            GetSerializedSetting();
            CreateNeedle();
            CalculateLabels();
            CreateLabels();
            SubscribeToBus();

            if (_dashboardDescriptor._hasTarget)
            {
                _dashboardDescriptor.TargetTransform.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Places the target band for this gauge's key. Example with _sectorAngle 1200 (a 240
        /// degree dial for 0 to 200) and a range of 50 to 100: the band starts 0.05 × 1200 = 60
        /// degrees past the zero angle, the fill covers 60/360 of the image, and the lower marker
        /// is turned a further 60 degrees.
        /// </summary>
        protected void DriverTargetServiceOnTargetChange(DriverTargetService.TargetKey targettype, ITargetValue targetvalue)
        { 
            // Target changes meant for other gauges are ignored.
            if (!targettype.Equals(_targetKey)) return;
            
            // The value must be a RangeTargetValue; any other ITargetValue type makes this cast
            // throw.
            var value = (RangeTargetValue)targetvalue;
            
            _dashboardDescriptor.TargetTransform.gameObject.SetActive(true);
            
            float targetActualValueMin = value.MinValue / _percentage;
            float targetActualValueMax = value.MaxValue / _percentage;
            
            float actualSector = _sectorAngle * targetActualValueMin;
            Vector3 rotation = _dashboardDescriptor.TargetTransform.eulerAngles;
            // The image angle is the start value's dial angle shifted by 90 degrees.
            rotation.z = _dashboardSettings.ZeroValueAngle + 90 - actualSector;

            _dashboardDescriptor.TargetTransform.SetPositionAndRotation(_dashboardDescriptor.TargetTransform.position, Quaternion.Euler(rotation));

            
            actualSector = _sectorAngle * (targetActualValueMax - targetActualValueMin);
            // Image fill is a fraction of a full turn, so the band's span in degrees is divided by
            // 360.
            _dashboardDescriptor.TargetTransform.GetComponent<Image>().fillAmount = actualSector / 360f;

            // Puts the lower marker at the band's far end.
            rotation.z = rotation.z - actualSector;
            _dashboardDescriptor.TargetDownTransform.SetPositionAndRotation(_dashboardDescriptor.TargetDownTransform.position, Quaternion.Euler(rotation));
        }

        /// <summary>
        /// Releases the bus handlers, the target handler and the needle coroutines.
        /// </summary>
        private void OnDestroy()
        {
            UnsubscribeToBus();
            _driverTargetService.OnTargetChange -= DriverTargetServiceOnTargetChange;
            _needleHandler.Close();
        }

        /// <summary>
        /// Subclass hook: receives the needle built from settings and registers it with
        /// _needleHandler, together with the bus value it should follow.
        /// </summary>
        protected abstract void OverwriteAndRegisterNeedle(AbstractHComponentDescriptor.Needle needle);

        /// <summary>
        /// Overrides assign _dashboardSettings first and then call this base version.
        /// </summary>
        protected virtual void GetSerializedSetting()
        {
            _valueMax = _dashboardSettings.ValueMax;
        }
        
        /// <summary>
        /// The needle maps 0 to ZeroValueAngle and _valueMax to MaxValueAngle.
        /// </summary>
        private void CreateNeedle()
        {
            AbstractHComponentDescriptor.Needle ndl = new AbstractHComponentDescriptor.Needle(){
                Pivot = _dashboardDescriptor._needleTransform, 
                Velocity = _dashboardSettings.NeedleVelocity, 
                MinValue = 0, 
                MaxValue = _valueMax, 
                MinValueRotation = _dashboardSettings.ZeroValueAngle, 
                MaxValueRotation = _dashboardSettings.MaxValueAngle
            };

            OverwriteAndRegisterNeedle(ndl);
        }

        /// <summary>
        /// Uses integer division, so remainders are dropped. Example: ValueMax 200, ValueRange 20
        /// and SeparatorsRange 5 give 10 labels, 4 steps per label, 3 separators between labels,
        /// and 10 + 10 × 3 = 40 marks after the zero mark.
        /// </summary>
        private void CalculateLabels()
        {
            // The templates are only cloned; each clone is activated on its own.
            _dashboardDescriptor._valueLabelTemplateTransform.gameObject.SetActive(false);
            _dashboardDescriptor._separatorsTemplateTransform.gameObject.SetActive(false);

            _labelAmount = _valueMax/_dashboardSettings.ValueRange;
            var labelSeparatorsAmount = _dashboardSettings.ValueRange/_dashboardSettings.SeparatorsRange;
            _separatorsCount = labelSeparatorsAmount - 1;

            _totalLabelAmount = _labelAmount + _labelAmount * _separatorsCount;
        }
        
        /// <summary>
        /// Spreads _totalLabelAmount + 1 marks evenly from ZeroValueAngle to MaxValueAngle. Counter
        /// j puts a numbered label on every (_separatorsCount + 1)-th mark and separators in
        /// between. In the example above, marks 0, 4, 8 … 40 get labels reading 0, 20 … 200 when
        /// TextPercentage is 1.
        /// </summary>
        private void CreateLabels()
        {
            float totalAngle = _dashboardSettings.ZeroValueAngle - _dashboardSettings.MaxValueAngle;
            float remainingAngle = 0f;

            bool isText = false;

            int j = 0;

            for (int i = 0; i <= _totalLabelAmount; i++)
            {
                float labelAmountNormalized = (float)i / (float)(_totalLabelAmount);

                float labelAngle = _dashboardSettings.ZeroValueAngle - labelAmountNormalized * totalAngle;
                
                // j counts marks since the last label; it is reset to 0 at each label and raised
                // after every mark.
                if (j == 0 || j > _separatorsCount)
                {
                    // The angle of the first label after zero is kept to measure one ValueRange
                    // step.
                    if (!isText) 
                        if(i > 0)
                        {
                            remainingAngle = labelAngle;
                            isText = true;
                        }

                    Transform newLabelTransform = Object.Instantiate(_dashboardDescriptor._valueLabelTemplateTransform, _dashboardDescriptor._valueLabelTemplateTransform.parent);
                    newLabelTransform.eulerAngles = new Vector3(0, 0, labelAngle);
                    Text tempLabelText = newLabelTransform.GetComponentInChildren<Text>();
                    tempLabelText.text = Mathf.RoundToInt(labelAmountNormalized * _valueMax / _dashboardSettings.TextPercentage).ToString();
                    // Keeps the number upright while its parent is rotated onto the mark.
                    tempLabelText.transform.eulerAngles = Vector3.zero;
                    newLabelTransform.gameObject.SetActive(true);


                    j = 0;
                    
                    _textLabelTemplate.Add(tempLabelText);
                    _imageLabelTemplate.Add(newLabelTransform.GetComponentInChildren<Image>());
                }
                else
                {
                    Transform newSeparatorTransform = Object.Instantiate(_dashboardDescriptor._separatorsTemplateTransform, _dashboardDescriptor._separatorsTemplateTransform.parent);
                    newSeparatorTransform.eulerAngles = new Vector3(0, 0, labelAngle);
                    newSeparatorTransform.gameObject.SetActive(true);
                    
                    _imageseparatorTemplate.Add(newSeparatorTransform.GetComponentInChildren<Image>());
                }

                j++;
            }

            // Degrees per 1000 units. With ZeroValueAngle 210, MaxValueAngle -30 and the example
            // above, the second label sits at 186, so 24 degrees per 20 units becomes 1200.
            _sectorAngle = _dashboardSettings.ZeroValueAngle - remainingAngle;
            _sectorAngle = _sectorAngle * 1000f / _dashboardSettings.ValueRange;

            // Moves the needle to the last sibling slot so it draws over the new labels.
            _dashboardDescriptor._needleTransform.SetAsLastSibling();
        }
        
        /// <summary>
        /// All three light keys share one handler; this list and UnsubscribeToBus must stay
        /// matched.
        /// </summary>
        protected void SubscribeToBus()
        {
            _dataBusService.SubscribeOnChangeValue(DataBusKey.BeamLights, UpdateValueLights);
            _dataBusService.SubscribeOnChangeValue(DataBusKey.FullBeamLights, UpdateValueLights);
            _dataBusService.SubscribeOnChangeValue(DataBusKey.PositionLights, UpdateValueLights);
            _dataBusService.SubscribeOnChangeValue(DataBusKey.IgnitionKey, OnIgnitionKey);
            _dataBusService.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        }
        
        protected void UnsubscribeToBus()
        {
            _dataBusService.UnsubscribeOnChangeValue(DataBusKey.BeamLights, UpdateValueLights);
            _dataBusService.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, UpdateValueLights);
            _dataBusService.UnsubscribeOnChangeValue(DataBusKey.PositionLights, UpdateValueLights);
            _dataBusService.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, OnIgnitionKey);
            _dataBusService.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            CheckState();
        }

        private void OnIgnitionKey(DataBusObject dataBusObject)
        {
            _keyState = (int)dataBusObject.Value;
            CheckState();
        }

        /// <summary>
        /// The changed value itself is ignored; all light keys are read again.
        /// </summary>
        private void UpdateValueLights(DataBusObject obj)
        {
            _isAnyLight = IsAnyLightOn();
            CheckState();
        }
        
        /// <summary>
        /// Also checks the fog lights, which have no subscription here, so a change to them alone
        /// is picked up only at the next subscribed event.
        /// </summary>
        protected bool IsAnyLightOn()
        {
            return TryRead(DataBusKey.PositionLights)||
                   TryRead(DataBusKey.BeamLights)||
                   TryRead(DataBusKey.FullBeamLights)||
                   TryRead(DataBusKey.FrontFogLights)||
                   TryRead(DataBusKey.RearFogLights);
        }
        
        protected bool TryRead(DataBusKey id)
        {
            // A missing key counts as off; a value that is present must be a bool.
            return _dataBusService.TryRead(id, out var item) && (bool) item.Value;
        }

        private void CheckState()
        {
            // Equivalent to "engine running or key state 0". In that case colors follow the
            // lights; otherwise they are forced to the off color.
            if(_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                SetLightsBackground(_isAnyLight);
            }
            else
            {
                SetLightsBackground(false);
            }
            
        }
        
        private void SetLightsBackground(bool isOn)
        {
            // _lastOn starts false, so a first call with false leaves the labels in their template
            // colors.
            if(_lastOn == isOn) return;
            
            // Lights on chooses _labelColorDay; lights off chooses _labelColorNight.
            Color currentColor = _dashboardDescriptor._labelColorDay;
            if (!isOn) 
                currentColor = _dashboardDescriptor._labelColorNight;

            foreach (var x in _textLabelTemplate)
                x.color = currentColor;
            foreach (var x in _imageLabelTemplate)
                x.color = currentColor;
            foreach (var y in _imageseparatorTemplate)
                y.color = currentColor;
            
            _lastOn = isOn;
        }
    }
}
