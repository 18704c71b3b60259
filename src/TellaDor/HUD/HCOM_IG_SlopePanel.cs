/*
 * Shows a road-grade sign and percentage while the main vehicle is on a slope of at least 3% in
 * either direction and is on the road. Setup waits for the vehicle service, reads the vehicle's
 * inclinometer and optional off-road controller, and removes the panel when there is no
 * inclinometer. After that, Update reads the grade each frame and shows or hides the panel,
 * tilting the text and flipping the sign only when the grade's direction changes.
 */
using TellaDor;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
	public class HCOM_IG_SlopePanel : AbstractHComponent
	{
		private HDES_IG_SlopePanel _slopeDescriptor;

		[Inject]
		private IVehicleService _vehicleService;

		private IInclinometer _inclinometer;

		private IOffroad _offroadController;

		/// <summary>
		/// Set once the inclinometer is found; Update reads nothing before that.
		/// </summary>
		private bool _isInitialized;

		/// <summary>
		/// Stays true when the vehicle has no off-road controller, so then only the grade decides
		/// visibility.
		/// </summary>
		private bool _isOnRoad = true;

		private Text _infGradeText;

		private RectTransform _infTransform;

		private RectTransform _signTransform;

		private bool _currentSlopeRotation;

		/// <summary>
		/// Starts true, so the SetActive(false) in InitializeComponent really deactivates both
		/// objects instead of being skipped as unchanged.
		/// </summary>
		private bool _currentState = true;

		private const int MIN_GRADE = 3;

		public override void ShowComponent(object screenData)
		{
		}

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			base.InitializeComponent(screen, descriptor);
			_slopeDescriptor = (HDES_IG_SlopePanel)descriptor;
			_infGradeText = _slopeDescriptor.INFSlope.GetComponent<Text>();
			_infTransform = _slopeDescriptor.INFSlope.GetComponent<RectTransform>();
			_signTransform = _slopeDescriptor.SlopeSign.GetComponent<RectTransform>();
			SetActive(active: false);
			if (_vehicleService.IsServiceReady)
			{
				VehicleServiceReady();
			}
			else
			{
				_vehicleService.OnServiceReady += OnVehicleServiceReady;
			}
		}

		private void OnVehicleServiceReady(IService service)
		{
			_vehicleService.OnServiceReady -= OnVehicleServiceReady;
			VehicleServiceReady();
		}

		private void VehicleServiceReady()
		{
			_inclinometer = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IInclinometer>();
			if (ObjectUtil.IsNull(_inclinometer))
			{
				RemoveSlopePanel();
				return;
			}
			_offroadController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IOffroad>();
			if (ObjectUtil.IsNotNull(_offroadController))
			{
				_offroadController.OnOffroad += OnOffroad;
				_offroadController.OnOnroad += OnOnroad;
			}
			InitializeSlopeRotation(_inclinometer.Grade);
			_isInitialized = true;
		}

		private void OnOnroad()
		{
			_isOnRoad = true;
		}

		private void OnOffroad(int numWheelsOffroad)
		{
			_isOnRoad = false;
		}

		private void RemoveSlopePanel()
		{
			base.gameObject.SetActive(value: false);
			UnityEngine.Object.Destroy(base.gameObject);
		}

		private void Update()
		{
			if (_isInitialized)
			{
				UpdateShowSlopePanel(_inclinometer.Grade);
			}
		}

		/// <summary>
		/// For example, a grade of -4.6 is shown as "5%" with the downhill tilt, and 2.9 hides the
		/// panel.
		/// </summary>
		private void UpdateShowSlopePanel(float grade)
		{
			bool show = CheckOnSlope(grade) && _isOnRoad;
			if (show)
			{
				UpdateSlopeRotation(grade);
				SetSlopeText(Mathf.RoundToInt(grade));
			}
			SetActive(show);
		}

		/// <summary>
		/// Touches the GameObjects only when the state changes, not every frame.
		/// </summary>
		private void SetActive(bool active)
		{
			if (_currentState != active)
			{
				_currentState = active;
				_slopeDescriptor.INFSlope.SetActive(active);
				_slopeDescriptor.SlopeSign.SetActive(active);
			}
		}

		private bool CheckOnSlope(float grade)
		{
			if (grade <= -MIN_GRADE || grade >= MIN_GRADE)
			{
				return true;
			}
			return false;
		}

		private void SetSlopeText(int s_slope)
		{
			int slope = Mathf.Abs(s_slope);
			_infGradeText.text = $"{slope}%";
		}

		/// <summary>
		/// Only grades of 3 or more count as positive, so the cached direction changes only when
		/// the grade crosses that threshold.
		/// </summary>
		private void UpdateSlopeRotation(float grade)
		{
			bool positive = grade >= MIN_GRADE;
			if (_currentSlopeRotation != positive)
			{
				_currentSlopeRotation = positive;
				CalculateSlopeRotation(positive);
			}
		}

		/// <summary>
		/// Recalculates regardless of the cached direction; otherwise a negative starting grade
		/// would match the default false and the rotation would never be set.
		/// </summary>
		private void InitializeSlopeRotation(float grade)
		{
			bool positive = grade >= MIN_GRADE;
			_currentSlopeRotation = positive;
			CalculateSlopeRotation(positive);
		}

		/// <summary>
		/// Tilts the text by +30 or -30 degrees around z and mirrors the sign by turning it 180
		/// degrees around y for positive grades.
		/// </summary>
		private void CalculateSlopeRotation(bool positive)
		{
			Vector3 textAngles = _infTransform.localEulerAngles;
			textAngles.z = (positive ? 30 : (-30));
			_infTransform.localEulerAngles = textAngles;
			Vector3 signAngles = _signTransform.localEulerAngles;
			signAngles.y = (positive ? 180 : 0);
			_signTransform.localEulerAngles = signAngles;
		}
	}
}
