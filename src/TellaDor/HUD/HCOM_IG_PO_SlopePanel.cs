/*
 * Shows a road slope sign with the grade as a percentage when the inclinometer reads at least 3 in
 * either direction. The text is tilted and the sign mirrored depending on whether the grade is
 * positive or negative. The component removes itself when the product has no observer panel. After
 * setup, Update checks the grade every frame while telemetry is ready.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_PO_SlopePanel : AbstractHComponent
    {
        [Inject] private IConfiguration _configuration;
        [Inject] private ITelemetryService _telemetryService;
        [Inject] private IGlobalTelemetryService _globalTelemetryService;

        private HDES_IG_PO_SlopePanel slopePanelDescriptor;

        private Text _slopeText;
        private RectTransform _infTransform;
        private RectTransform _signTransform;

        /// <summary>
        /// True while the sign is oriented for a positive grade; the rotations are recomputed only
        /// when this value flips.
        /// </summary>
        private bool _currentSlopeRotation;
        private bool _isOnRoad = true;
        /// <summary>
        /// Starts true so that the SetActive(false) call in InitializeComponent passes the change
        /// check and hides both objects.
        /// </summary>
        private bool _currentState = true;

        private const int MIN_GRADE = 3;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            if (!_configuration.ProductModel.ProductHasObserverPanel)
            {
                enabled = false;
                Destroy(gameObject);
                return;
            }

            slopePanelDescriptor = descriptor as HDES_IG_PO_SlopePanel;
            _slopeText = slopePanelDescriptor.SlopeText.GetComponent<Text>();
            _infTransform = slopePanelDescriptor.SlopeText.GetComponent<RectTransform>();
            _signTransform = slopePanelDescriptor.SlopePanel.GetComponent<RectTransform>();
            SetActive(false);

            InitializeSlopeRotation(_telemetryService.GetValue(TelemetryId.InclinometerGrade));
        }

        public override void ShowComponent(object screenData)
        {
            if (!_telemetryService.IsServiceReady || !_telemetryService.ExistsTelemetryInfo())
            {
                transform.GetComponent<CanvasGroup>().alpha = 0;
            }
        }

        void Update()
        {
            if (!_telemetryService.IsServiceReady || !_telemetryService.ExistsTelemetryInfo())
            {
                return;
            }

            SetTelemetry();
        }

        private void SetTelemetry()
        {
            SetInclinometer();
        }

        public void SetInclinometer()
        {
            var grade = _telemetryService.GetValue(TelemetryId.InclinometerGrade);
            UpdateShowSlopePanel(grade);
        }

        private void UpdateShowSlopePanel(float grade)
        {
            // Grades strictly between -3 and 3 hide the panel: 2.9 hides it, while -3 and 3 show
            // it.
            var show = CheckOnSlope(grade) && _isOnRoad;

            if (show)
            {
                UpdateSlopeRotation(grade);
                SetSlopeText(Mathf.RoundToInt(grade));
            }

            SetActive(show);
        }

        private void SetActive(bool active)
        {
            if (_currentState == active)
            {
                return;
            }
            _currentState = active;
            slopePanelDescriptor.SlopePanel.SetActive(active);
            slopePanelDescriptor.SlopeText.SetActive(active);
        }

        private bool CheckOnSlope(float grade)
        {
            if ((grade <= -MIN_GRADE) || (grade >= MIN_GRADE))
            {
                return true;
            }

            return false;
        }

        private void SetSlopeText(int s_slope)
        {
            // The grade is rounded before its sign is dropped, so -4.6 rounds to -5 and shows
            // "5%".
            var slope = Mathf.Abs(s_slope);
            _slopeText.text = string.Format("{0}%", slope);
        }

        private void UpdateSlopeRotation(float grade)
        {
            var positive = grade >= MIN_GRADE;
            if (_currentSlopeRotation == positive)
            {
                return;
            }

            _currentSlopeRotation = positive;
            CalculateSlopeRotation(positive);
        }

        private void InitializeSlopeRotation(float grade)
        {
            // Applies the rotation without the change check, because UpdateSlopeRotation returns
            // early when the flag already matches, which could leave the transforms at their scene
            // values.
            var positive = grade >= MIN_GRADE;
            _currentSlopeRotation = positive;
            CalculateSlopeRotation(positive);
        }

        private void CalculateSlopeRotation(bool positive)
        {
            var rot = _infTransform.localEulerAngles;
            // A positive grade tilts the text +30 degrees and turns the sign 180 degrees around y
            // to mirror it; a negative grade uses -30 and 0.
            rot.z = positive ? 30 : -30;
            _infTransform.localEulerAngles = rot;

            rot = _signTransform.localEulerAngles;
            rot.y = positive ? 180 : 0;
            _signTransform.localEulerAngles = rot;
        }
    }
}
