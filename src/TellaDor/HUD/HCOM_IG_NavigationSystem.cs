/*
 * Points a HUD arrow from the main vehicle toward a target object and shows the distance to it.
 * InitializeComponent hands its setActive and stop methods to the training-manager scene service,
 * which starts and ends guidance, and then disables the component so Update does not run.
 * setActive stores the target, shows the arrow, text and background, enables Update and listens
 * for the target SmartTrigger's goal event. stop hides everything and disables the component
 * again.
 */
using System.Globalization;
using MojoSharp.SmartObjects;
using TellaDor.HUD;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using VehicleDynamics;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
	public class HCOM_IG_NavigationSystem : AbstractHComponent
	{
		[Inject]
		private IVehicleService _vehicleService;

		[Inject]
		private TrainingManagerSceneService _tmSceneService;

		private HDES_IG_NavigationSystem _descriptor;

		private Transform _target;

		private Transform _origin;

		private RectTransform _arrowSpriteRectTransform;

		private Image _background;

		/// <summary>
		/// Frame counter that throttles the distance text refresh in Update.
		/// </summary>
		private int _textUpdateCounter;

		private SmartTrigger _targetSmartTrigger;

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			base.InitializeComponent(screen, descriptor);
			_descriptor = (HDES_IG_NavigationSystem)descriptor;
			_origin = _vehicleService.MainVehicle.Model3D.transform;
			_arrowSpriteRectTransform = _descriptor.arrowSpriteRectTransform;
			_background = _descriptor.Background;
			_tmSceneService.setNavigationSystemActive = setActive;
			_tmSceneService.stopNavigationSystem = stop;
			_tmSceneService.navSysHudController = this;
			base.enabled = false;
		}

		public void setActive(GameObject target)
		{
			base.enabled = true;
			_target = target.transform;
			distanceTextUpdate();
			_arrowSpriteRectTransform.gameObject.SetActive(true);
			_descriptor.distanceText.gameObject.SetActive(true);
			if (_background != null)
			{
				_background.enabled = true;
			}
			_targetSmartTrigger = target.GetComponent<SmartTrigger>();
			if (ObjectUtil.IsNull(_targetSmartTrigger))
			{
				Debug.LogError("SmartTrigger component not found. Target is not a smart trigger or the component is missing.");
			}
			_targetSmartTrigger.NavigationSystemGoalTriggerEnter += stop;
		}

		/// <summary>
		/// Stops only when the event comes from the current target's trigger; events from another
		/// trigger are ignored.
		/// </summary>
		public void stop(SmartTrigger st)
		{
			if (st == _targetSmartTrigger)
			{
				stop();
			}
		}

		public void stop()
		{
			_arrowSpriteRectTransform.gameObject.SetActive(false);
			_descriptor.distanceText.gameObject.SetActive(false);
			if (_background != null)
			{
				_background.enabled = false;
			}
			base.enabled = false;
		}

		/// <summary>
		/// Rotates the arrow every frame but refreshes the text less often: the counter resets to
		/// 0, is incremented to 1, and the check passes again when it reaches 9, so the text
		/// updates every ninth frame.
		/// </summary>
		private void Update()
		{
			_arrowSpriteRectTransform.localRotation = Quaternion.Euler(0f, 0f, GetTargetAngleFromUser());
			if (_textUpdateCounter > 8)
			{
				_textUpdateCounter = 0;
				distanceTextUpdate();
			}
			_textUpdateCounter++;
		}

		private float GetTargetAngleFromUser()
		{
			// The direction is taken in the vehicle's local frame with height removed, so the
			// angle is the yaw relative to the vehicle's heading. Rad2Deg converts radians to
			// degrees, and the sign flip makes UI rotation follow screen convention.
			Vector3 vector = _origin.transform.InverseTransformDirection(_target.transform.position - _origin.transform.position);
			vector.y = 0f;
			return Mathf.Atan2(vector.x, vector.z) * Mathf.Rad2Deg * -1f + _descriptor.AngleOffset;
		}

		/// <summary>
		/// Splitting the invariant-culture string at '.' drops the fraction, so 12.78 shows "12 m";
		/// the value is truncated, not rounded.
		/// </summary>
		private void distanceTextUpdate()
		{
			float distance = Vector3.Distance(_vehicleService.MainVehicle.Model3D.transform.position, _target.position);
			_descriptor.distanceText.text = distance.ToString(CultureInfo.InvariantCulture).Split('.')[0] + " m";
		}

		public override void ShowComponent(object screenData)
		{
		}
	}
}
