/*
 * Shows a parking-sensor panel that slides in while the vehicle's sensor is active and slides out
 * when it turns off. PostInject waits for the vehicle to be ready, then either removes the panel
 * when the vehicle has no parking sensor or subscribes to the sensor's activation event. Update
 * calls ShowComponent every frame; the activated and isDeactived flags decide whether to refresh
 * the icons and distance, play the slide-in once, or play the slide-out once. Sprites come from a
 * sprite atlas that loads asynchronously.
 */
using System;
using System.Globalization;
using Perception;
using UnityEngine;
using UnityEngine.U2D;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
	public class HCOM_IG_ParkingSensorPanel : AbstractHComponent
	{
		protected HDES_IG_ParkingSensorPanel parkingSensorDescriptor;

		private SpriteAtlas atlas;

		/// <summary>
		/// Set by the perception controller's activation event; read every frame in ShowComponent.
		/// </summary>
		private bool activated;

		/// <summary>
		/// True while the panel is hidden; this makes the slide-in and slide-out each play only
		/// once per change of state.
		/// </summary>
		private bool isDeactived;

		private IVehicleService vehicleService;

		private IVehiclePerceptionController vehiclePerception;

		/// <summary>
		/// Zenject method injection: runs after injection, registers for vehicle readiness and
		/// starts loading the atlas, which HandleOnAtlasReady receives.
		/// </summary>
		[Inject]
		public void PostInject(IVehicleService _vehicleService)
		{
			vehicleService = _vehicleService;
			vehicleService.SubscribeVehicleReady(onServiceReady);
			atlas = _guiService.GetSpriteAtlas("HUD_IG_Atlas.spriteatlas", HandleOnAtlasReady);
		}

		private void onServiceReady()
		{
			// A vehicle without a perception controller leaves the panel in place with no
			// subscription, so activated stays false.
			if (vehicleService.MainVehicle.PerceptionController == null)
			{
				return;
			}
			vehiclePerception = vehicleService.MainVehicle.PerceptionController;
			if (!vehiclePerception.IsParkingSensorEnabled)
			{
				base.gameObject.SetActive(value: false);
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else
			{
				vehiclePerception.OnParkingSensorActivated += OnParkingSensorActivate;
			}
		}

		private void Start()
		{
			activated = false;
			// Starting as deactivated keeps ShowComponent from playing the hide animation before
			// the sensor ever turns on.
			isDeactived = true;
		}

		private void Update()
		{
			ShowComponent(null);
		}

		public override void ShowComponent(object screenData)
		{
			// Does nothing until InitializeComponent has supplied the descriptor.
			if (ObjectUtil.IsNull(parkingSensorDescriptor))
			{
				return;
			}
			if (activated)
			{
				if (vehiclePerception.IsEntityInParkingSensor)
				{
					// The comparer picks the icons: -1 lights the left one, 1 the right one, 0
					// both, and any other value neither.
					switch (vehiclePerception.ParkingSensorDistanceComparer)
					{
					case -1:
						parkingSensorDescriptor.LeftSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOn");
						parkingSensorDescriptor.RightSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOff");
						break;
					case 0:
						parkingSensorDescriptor.LeftSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOn");
						parkingSensorDescriptor.RightSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOn");
						break;
					case 1:
						parkingSensorDescriptor.LeftSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOff");
						parkingSensorDescriptor.RightSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOn");
						break;
					default:
						parkingSensorDescriptor.LeftSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOff");
						parkingSensorDescriptor.RightSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOff");
						break;
					}
					SetDistanceInMeters(vehiclePerception.DistanceDetectedInParkingSensor);
				}
				else
				{
					parkingSensorDescriptor.LeftSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOff");
					parkingSensorDescriptor.RightSensorImage.sprite = atlas.GetSprite("IG_IconParkingSensorOff");
					SetDistanceInMeters(-1f);
				}
				// Passes true only on the first active frame after being hidden, so the slide-in
				// starts once and later frames only refresh icons and text.
				ShowPanel(isDeactived);
				isDeactived = false;
			}
			else if (!isDeactived)
			{
				HideComponent();
			}
		}

		private void ShowPanel(bool activateAnim)
		{
			if (activateAnim)
			{
				Animation headerAnimation = parkingSensorDescriptor.ParkingSensorHeader.gameObject.GetComponent<Animation>();
				Animation bodyAnimation = parkingSensorDescriptor.ParkingSensorBody.gameObject.GetComponent<Animation>();
				headerAnimation["sliding_parkingSensor"].time = headerAnimation["sliding_parkingSensor"].length;
				bodyAnimation["slidingBody_parkingSensor"].time = bodyAnimation["slidingBody_parkingSensor"].length;
				headerAnimation["sliding_parkingSensor"].speed = 1f;
				bodyAnimation["slidingBody_parkingSensor"].speed = 1f;
				headerAnimation.Play();
				bodyAnimation.Play();
			}
		}

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			base.InitializeComponent(screen, descriptor);
			parkingSensorDescriptor = (HDES_IG_ParkingSensorPanel)descriptor;
		}

		/// <summary>
		/// Starts both clips at their end and plays them at speed -1, so Unity runs them backwards.
		/// </summary>
		public override void HideComponent()
		{
			Animation headerAnimation = parkingSensorDescriptor.ParkingSensorHeader.gameObject.GetComponent<Animation>();
			Animation bodyAnimation = parkingSensorDescriptor.ParkingSensorBody.gameObject.GetComponent<Animation>();
			headerAnimation["sliding_parkingSensor"].time = headerAnimation["sliding_parkingSensor"].length;
			bodyAnimation["slidingBody_parkingSensor"].time = bodyAnimation["slidingBody_parkingSensor"].length;
			headerAnimation["sliding_parkingSensor"].speed = -1f;
			bodyAnimation["slidingBody_parkingSensor"].speed = -1f;
			headerAnimation.Play();
			bodyAnimation.Play();
			isDeactived = true;
		}

		/// <summary>
		/// Removing before adding keeps the handler from being attached twice when the object is
		/// re-enabled.
		/// </summary>
		private void OnEnable()
		{
			if (vehiclePerception != null)
			{
				vehiclePerception.OnParkingSensorActivated -= OnParkingSensorActivate;
				vehiclePerception.OnParkingSensorActivated += OnParkingSensorActivate;
			}
		}

		private void OnDisable()
		{
			if (vehiclePerception != null)
			{
				vehiclePerception.OnParkingSensorActivated -= OnParkingSensorActivate;
			}
		}

		/// <summary>
		/// Formats with one decimal in invariant culture, so 1.26 shows "1.3"; a negative distance
		/// shows "-.-". The mspace tag gives every character the same width.
		/// </summary>
		private void SetDistanceInMeters(float distance)
		{
			string text = ((distance >= 0f) ? distance.ToString("0.0", CultureInfo.InvariantCulture) : "-.-");
			parkingSensorDescriptor.ParkingSensorText.text = "<mspace=0.3em>" + text + "</mspace>";
		}

		private void OnParkingSensorActivate(bool activate)
		{
			activated = activate;
		}

		private void HandleOnAtlasReady(UnityEngine.Object commonAtlas)
		{
			atlas = (SpriteAtlas)commonAtlas;
			ShowComponent();
			base.ShowComponent();
		}
	}
}
