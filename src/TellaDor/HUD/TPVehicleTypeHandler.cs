/*
 * Draws the dashboard vehicle silhouette and its overlays (fifth-wheel lock, trailer brake,
 * opening box, bus doors, ramp, stop brake) from data bus values. Handlers store the incoming
 * value, then draw only while the engine runs or the ignition key state is 0; otherwise they hide
 * their images. Turning the key to 0 with the engine off runs a two-second forced display before
 * redrawing from stored and bus values, while key -1 with the engine off hides everything. _isBus,
 * read from the vehicle static info, picks bus overlays (doors, ramp, stop brake) or truck
 * overlays (fifth wheel, opening box).
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using TellaDor.Configuration;

namespace TellaDor.HUD
{
public class TPVehicleTypeHandler : GenericPanelHandler
{
    #region Fields

    bool _isEngineRunning = false;
    /// <summary>
    /// Maps menu keys to graphic groups. It holds only groups whose image is assigned, plus the
    /// truck group that is added at runtime under the user vehicle's menu key.
    /// </summary>
    Dictionary<string, AbstractHComponentDescriptor.VehicleGroup> vehicleTypes;
    /// <summary>
    /// This is the group last matched by SetVehicleGraphic; the ramp, front wheel and door images
    /// are read from it.
    /// </summary>
    AbstractHComponentDescriptor.VehicleGroup _currentVechicleGroup;
    bool _isBus = false;
    ExerciseParamValue currentUserVehicleInfo;
    bool _lockedFifthWheel = false;
    /// <summary>
    /// This is set only by ForceDisplayIndicators(true). While it is set, the silhouette, lock,
    /// ramp, stop-brake and door drawing hide their images instead of following the bus.
    /// </summary>
    bool _isIgnitionKey = false;
    /// <summary>
    /// Holds the last IgnitionKey value. 0 allows drawing with the engine off and starts the
    /// initial animation; -1 with the engine off hides everything.
    /// </summary>
    int _keyState = 0;
    /// <summary>
    /// Vehicle database entry 0, used as the fallback whenever VehicleStaticInfo has no value on
    /// the bus.
    /// </summary>
    VehicleDatabase.UserVehicleHelper userVehicleStaticInfo;
    /// <summary>
    /// -1 hides the ramp. The value is kept so that DisplayIndicators and HandleOnAtlasReady can
    /// replay the last ramp status.
    /// </summary>
    int currentRampStatus = -1;
    bool isActiveStopBrake = false;
    protected HDES_TP_VehicleType _descVehicleType;
    #endregion

    TellaDor.Services.IContextService contextService;
    TellaDor.Configuration.IConfiguration configurationService;

    /// <summary>
    /// Zenject method injection; SetUserVehicleSpriteToVehicleTypes reads both services.
    /// </summary>
    [Zenject.Inject]
	public void OnInject(TellaDor.Services.IContextService context, TellaDor.Configuration.IConfiguration config)
	{
        contextService = context;
        configurationService = config;
	}

    #region AUX
    UnityEngine.U2D.SpriteAtlas vehiclesScenesAtlas;
    /// <summary>
    /// The truck icon setup and the ramp sprites both return early without the atlas, so both are
    /// replayed here once it arrives.
    /// </summary>
    private void HandleOnAtlasReady(object _atlas)
    {
        vehiclesScenesAtlas = (UnityEngine.U2D.SpriteAtlas)_atlas;
        SetUserVehicleSpriteToVehicleTypes(this.GetValue(DataBusKey.VehicleStaticInfo, userVehicleStaticInfo));
        SetStatusRamp(new DataBusObject(DataBusKey.StatusRamp, currentRampStatus));
    }
    #endregion

    /// <summary>
    /// Trailer brake and opening box are registered as sprites so that ApplyOnPanel can toggle them
    /// by bus key. Each vehicle group is added only when its image is assigned, which keeps
    /// unassigned groups out of every show and hide loop.
    /// </summary>
    protected override void InitDict()
    {
        base.InitDict();
        if (_descVehicleType.TrailerBrake != null)
            AddSprite(DataBusKey.IsTrailerBrake, _descVehicleType.TrailerBrake);

        if (_descVehicleType.OpenningBox != null)
            AddSprite(DataBusKey.BreakDoor, _descVehicleType.OpenningBox);

        vehicleTypes = new Dictionary<string, AbstractHComponentDescriptor.VehicleGroup>();
        if (_descVehicleType.SnowplowPlow.vehicleImage != null)
            vehicleTypes.Add("SNOWPLOW_WEDGE", _descVehicleType.SnowplowPlow);

        if (_descVehicleType.SnowplowPusher.vehicleImage != null)
            vehicleTypes.Add("SNOWPLOW_SHOVEL", _descVehicleType.SnowplowPusher);

        if (_descVehicleType.MiniBus.vehicleImage != null)
        {
            vehicleTypes.Add("MINIBUS_VOLARE_W6", _descVehicleType.MiniBus);
            // Both minibus models share one group, so either key selects the same image.
            vehicleTypes.Add("MINIBUS_INTERNATIONAL_ZAFIRO", _descVehicleType.MiniBus);
        }
        if (_descVehicleType.MiniBusVan.vehicleImage != null)
            vehicleTypes.Add("MICROBUS", _descVehicleType.MiniBusVan);

        if (_descVehicleType.RigidUrbanBus.vehicleImage != null)
            vehicleTypes.Add("URBAN_BUS", _descVehicleType.RigidUrbanBus);

        if (_descVehicleType.ArticulatedUrbanBus.vehicleImage != null)
            vehicleTypes.Add("ARTICULATED_URBAN_BUS", _descVehicleType.ArticulatedUrbanBus);

        if (_descVehicleType.BiarticulatedUrbanBus.vehicleImage != null)
            vehicleTypes.Add("BIARTICULATED_URBAN_BUS", _descVehicleType.BiarticulatedUrbanBus);

        if (_descVehicleType.RigidInterurbanBus.vehicleImage != null)
            vehicleTypes.Add("BUS", _descVehicleType.RigidInterurbanBus);

        if (_descVehicleType.RigidInterurbanBusWithTrailer.vehicleImage != null)
            vehicleTypes.Add("LONG_DISTANCE_BUS_TRAILER", _descVehicleType.RigidInterurbanBusWithTrailer);
        // The atlas is requested last; HandleOnAtlasReady finishes the truck sprite and ramp setup
        // with it.
        this.vehiclesScenesAtlas = _guiService.GetSpriteAtlas("HUD_VehicleDashboardAtlas.spriteatlas", HandleOnAtlasReady);
    }

    /// <summary>
    /// The descriptor is fetched before the base initialization, because the overridden hooks here
    /// read _descVehicleType without a null check.
    /// </summary>
    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
        _descVehicleType = GetComponent<HDES_TP_VehicleType>();
        base.InitializeComponent(screen, descriptor);
    }

    protected override void SubscribeToBus()
    {
        base.SubscribeToBus();
        // These conditions match UnsubscribeToBus, so every handler added here is removed there.
        if (_descVehicleType.TrailerBrake != null)
            databus.SubscribeOnChangeValue(DataBusKey.IsTrailerBrake, ApplyOnPanel);
        if (_descVehicleType.OpenningBox != null)
            databus.SubscribeOnChangeValue(DataBusKey.BreakDoor, ApplyOnPanel);

        databus.SubscribeOnChangeValue(DataBusKey.FifthWheel,		DrawLockSubject);
        databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, 	IsEngineRunning);
        databus.SubscribeOnWriteValue(DataBusKey.Doors,				DrawDoorState);
        databus.SubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, SetVehicleGraphic);
        databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey,		IndicatorsAnimation);
        databus.SubscribeOnChangeValue(DataBusKey.StatusRamp,       SetStatusRamp);
        databus.SubscribeOnChangeValue(DataBusKey.StopBrake,        SetStatusStopBrake);
    }

    protected override void UnsubscribeToBus()
    {
        base.UnsubscribeToBus();
        if (_descVehicleType.TrailerBrake != null)
            databus.UnsubscribeOnChangeValue(DataBusKey.IsTrailerBrake, ApplyOnPanel);

        if (_descVehicleType.OpenningBox != null)
            databus.UnsubscribeOnChangeValue(DataBusKey.BreakDoor, ApplyOnPanel);

        databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning,		IsEngineRunning);
        databus.UnsubscribeOnChangeValue(DataBusKey.FifthWheel,			DrawLockSubject);
        databus.UnsubscribeOnWriteValue(DataBusKey.Doors,				DrawDoorState);
        databus.UnsubscribeOnChangeValue(DataBusKey.VehicleStaticInfo,	SetVehicleGraphic);
        databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey,		IndicatorsAnimation);
        databus.UnsubscribeOnChangeValue(DataBusKey.StatusRamp,         SetStatusRamp);
        databus.UnsubscribeOnChangeValue(DataBusKey.StopBrake,          SetStatusStopBrake);
    }

    /// <summary>
    /// Passes a key to the base only when the engine runs, or when the key state is 0 with the
    /// sprite registered. Otherwise every image registered under that key is hidden.
    /// </summary>
    protected override void ApplyOnPanel(DataBusObject dataBusObject)
    {
        if (_isEngineRunning || (!_isEngineRunning && _keyState == 0 && sprites.ContainsKey(dataBusObject.Id)))
        {
            // For buses the trailer brake and opening box keys are skipped, which leaves their
            // images as they are.
            if (!(_isBus && (dataBusObject.Id.Equals(DataBusKey.IsTrailerBrake) || dataBusObject.Id.Equals(DataBusKey.BreakDoor))))

                base.ApplyOnPanel(dataBusObject);
        }
        else
        {
            if (sprites.ContainsKey(dataBusObject.Id))
            {
                foreach (Image img in sprites[dataBusObject.Id])
                    SetActive(img, false);
            }
        }
    }

    protected override void SetInitialValues()
    {
        base.SetInitialValues();
        // This entry is the fallback value for the VehicleStaticInfo lookups below and in later
        // redraws.
        userVehicleStaticInfo = vehicledb.GetById(0);
        SetUserVehicleSpriteToVehicleTypes(this.GetValue(DataBusKey.VehicleStaticInfo, userVehicleStaticInfo));
        // Starts from engine off. With _keyState still 0 this redraws through DisplayIndicators,
        // and then ForceDisplayIndicators(false) hides the overlays.
        IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
        ForceDisplayIndicators(false);
    }

    /// <summary>
    /// Runs only when the exercise sets VEHICLE_TYPE and the atlas is loaded, and the user vehicle
    /// is neither a registered type nor a bus. In that case the truck group gets the matching icon
    /// and is registered under the vehicle's menu key. That registration also stops a later call
    /// from adding the same key again.
    /// </summary>
    void SetUserVehicleSpriteToVehicleTypes(VehicleDatabase.UserVehicleHelper userVehicle)
    {
        string vehicle = string.Empty;
        if (contextService.OriginalExerciseParameteres.TryGetValue("VEHICLE_TYPE", out vehicle))
        {
            if (vehiclesScenesAtlas != null)
            {
                // First throws when no VEHICLE_TYPE value equals the exercise's value.
                currentUserVehicleInfo = configurationService.OriginalSimParametersDB.GetParamByID("VEHICLE_TYPE").Values.First(x => x.Value.Equals(vehicle));
                if (!vehicleTypes.ContainsKey(userVehicle.MenuKey) && !_isBus)
                {
                    if (_descVehicleType.TruckSprite.vehicleImage != null)
                    {
                        // For example, the icon "GP_TruckPeligroso2" becomes "TP_Truck_icon".
                        string finalIcon = currentUserVehicleInfo.Icon.Replace("GP_", "TP_").Replace("Peligroso2", string.Empty) + "_icon";
                        _descVehicleType.TruckSprite.vehicleImage.sprite = vehiclesScenesAtlas.GetSprite(finalIcon);
                        vehicleTypes.Add(userVehicle.MenuKey, _descVehicleType.TruckSprite);
                        SetVehicleGraphic(new DataBusObject(DataBusKey.VehicleStaticInfo, this.GetValue(DataBusKey.VehicleStaticInfo, userVehicleStaticInfo)));
                    }
                }
            }
		}
    }

    #region BUS_DOORS
    void IndicatorsAnimation(DataBusObject dataBusObject)
    {
        // The cast requires the IgnitionKey value to be a boxed int.
        _keyState = (int)dataBusObject.Value;
        // Key 0 with the engine off plays the initial animation, and key -1 hides the display. Any
        // other value leaves the display as it is.
        if (_keyState == 0 && !_isEngineRunning)
            coroutineService.StartCoroutine(this, InitialAnimation(2.0f));
        else if (_keyState == -1)
            ForceDisplayIndicators(false);
    }

    

    /// <summary>
    /// Shows all indicators, waits, then returns to the real bus-driven state unless the key is
    /// back at -1.
    /// </summary>
    IEnumerator<float> InitialAnimation(float seconds)
    {
        ForceDisplayIndicators(true);
        yield return CoroutineUtils.WaitForSeconds(seconds);
        // If the key moved to -1 during the wait, the hidden state already set by
        // IndicatorsAnimation is kept.
        if (_keyState != -1)
            DisplayIndicators(false);
    }

	/// <summary>
	/// With the engine off and the key at -1 everything is hidden; any other combination redraws
	/// from stored and bus values.
	/// </summary>
	void IsEngineRunning(DataBusObject dataBusObject)
	{
		_isEngineRunning = (bool)dataBusObject.Value;
        if (_keyState == -1 && !_isEngineRunning)
            ForceDisplayIndicators(false);
        else
            DisplayIndicators(false);
	}
    #endregion

    /// <summary>
    /// Here state is only the default for bus keys that have no value. The forced flag is cleared
    /// first so that each draw below follows the bus again.
    /// </summary>
    void DisplayIndicators(bool state)
	{
        _isIgnitionKey = false;
		SetVehicleGraphic(new DataBusObject(DataBusKey.VehicleStaticInfo, 	this.GetValue(DataBusKey.VehicleStaticInfo, userVehicleStaticInfo)));
        SetStatusRamp(new DataBusObject(DataBusKey.StatusRamp,              currentRampStatus));
        SetStatusStopBrake(new DataBusObject(DataBusKey.StopBrake,          isActiveStopBrake));
        // The trailer brake is set straight from the bus value, without the engine and key check
        // that ApplyOnPanel uses.
        if (_descVehicleType.TrailerBrake != null)
            SetActive(_descVehicleType.TrailerBrake, 	this.GetValue(DataBusKey.IsTrailerBrake, 	state));
        if (_descVehicleType.OpenningBox != null)
            SetActive(_descVehicleType.OpenningBox, !_isBus && this.GetValue(DataBusKey.BreakDoor, state));
	
		DrawLockSubject(new DataBusObject(DataBusKey.FifthWheel, 		this.GetValue(DataBusKey.FifthWheel, 		state)));
		// An empty default door array hides every bus door.
		DrawDoorState(new DataBusObject(DataBusKey.Doors,             	this.GetValue(DataBusKey.Doors, 			new bool[0])));
	
	}

	/// <summary>
	/// Setting the flag first makes SetVehicleGraphic and DrawLockSubject hide their images when
	/// state is true. The loop below hides every vehicle image whatever state is, while state turns
	/// the trailer brake, the truck opening box and the bus doors on or off.
	/// </summary>
	void ForceDisplayIndicators(bool state)
	{
        _isIgnitionKey = state;
		SetVehicleGraphic(new DataBusObject(DataBusKey.VehicleStaticInfo, 	this.GetValue(DataBusKey.VehicleStaticInfo, userVehicleStaticInfo)));
		
        if (_descVehicleType.TrailerBrake != null)
        {
            SetActive(_descVehicleType.TrailerBrake, 	state);
        }
        if (_descVehicleType.OpenningBox != null)
            SetActive(_descVehicleType.OpenningBox, !_isBus && state);

        foreach (AbstractHComponentDescriptor.VehicleGroup vg in vehicleTypes.Values)
            vg.vehicleImage.gameObject.SetActive(false);

		DrawLockSubject(new DataBusObject(DataBusKey.FifthWheel, 			this.GetValue(DataBusKey.FifthWheel, 		state)));
		// For a bus, the front indicator, the first two door images and, when the group has a
		// second door, the back indicator all follow state.
		if (_descVehicleType.BusFrontDoor != null && _descVehicleType.BusBackDoor != null)
			ApplyEventOpenDoors(new [] {state, state});
	}

	/// <summary>
	/// Trucks only. While drawing is allowed and no forced display runs, the fifth-wheel value
	/// picks the locked or unlocked image; every other path hides both.
	/// </summary>
	void DrawLockSubject(DataBusObject dataBusObject)
	{
        if(_isEngineRunning || (!_isEngineRunning && _keyState == 0))
		{
            if (!_isBus && !_isIgnitionKey)
            {
                _lockedFifthWheel = (bool)dataBusObject.Value;
                if(_lockedFifthWheel)
				{
					if (_descVehicleType.LockedSubject != null)
						SetActive(_descVehicleType.LockedSubject, 		true);

					if (_descVehicleType.UnlockedSubject != null)
						SetActive(_descVehicleType.UnlockedSubject, 	false);
				}
				else
				{
					if (_descVehicleType.LockedSubject != null)
						SetActive(_descVehicleType.LockedSubject, 		false);

					if (_descVehicleType.UnlockedSubject != null)
						SetActive(_descVehicleType.UnlockedSubject, 	true);
				}
				return;
			}
		}
        if (_descVehicleType.LockedSubject != null)
			SetActive(_descVehicleType.LockedSubject, 		false);

        if (_descVehicleType.UnlockedSubject != null)
			SetActive(_descVehicleType.UnlockedSubject, 	false);
	}

    void SetStatusStopBrake(DataBusObject dataBusObject)
    {
        // The value is stored before the check so that a later DisplayIndicators replays it.
        isActiveStopBrake = (bool)dataBusObject.Value;
        if ((_isEngineRunning || (!_isEngineRunning && _keyState == 0)))
        {
            if (_isBus && !_isIgnitionKey)
            {
                ApplyStatusStopBrake(isActiveStopBrake);
            }
            else
                ApplyStatusStopBrake(false);
        }
        else
            ApplyStatusStopBrake(false);
    }

    /// <summary>
    /// The stop brake is shown on the current group's front wheel image.
    /// </summary>
    void ApplyStatusStopBrake(bool status)
    {
        if (_currentVechicleGroup.FrontWheel != null)
            SetActive(_currentVechicleGroup.FrontWheel, status);
    }

    void SetStatusRamp(DataBusObject dataBusObject)
    {
        currentRampStatus = (int)dataBusObject.Value;
        if (_isEngineRunning || (!_isEngineRunning && _keyState == 0))
        {
            if (_isBus && !_isIgnitionKey)
            {
                ApplyStatusRamp(currentRampStatus);
            }
            else
                ApplyStatusRamp(-1);
        }
        else
            ApplyStatusRamp(-1);
    }

    /// <summary>
    /// Status 1, 2 and 3 set the going-down, unfolded and going-up sprites and show the ramp.
    /// Status 4 leaves the ramp untouched, and any other value, such as -1, hides it.
    /// </summary>
    void ApplyStatusRamp(int status)
    {
        if (_currentVechicleGroup.Ramp == null || vehiclesScenesAtlas == null)
            return;

        switch (status)
        {
            case 1://goingdown
                _currentVechicleGroup.Ramp.sprite = vehiclesScenesAtlas.GetSprite("TP_RampGoingDown");
                SetActive(_currentVechicleGroup.Ramp, true);
                break;
            case 2://unfolded
                _currentVechicleGroup.Ramp.sprite = vehiclesScenesAtlas.GetSprite("TP_RampUnfolded");
                SetActive(_currentVechicleGroup.Ramp, true);
                break;
            case 3://goingup
                _currentVechicleGroup.Ramp.sprite = vehiclesScenesAtlas.GetSprite("TP_RampGoingUp");
                SetActive(_currentVechicleGroup.Ramp, true);
                break;
            case 4:
                break;
            default:
                SetActive(_currentVechicleGroup.Ramp, false);
                break;
        }
    }

    #region BUS AND MINIBUS
    /// <summary>
    /// Nothing is drawn unless both door indicator images are assigned.
    /// </summary>
    void DrawDoorState(DataBusObject dataBusObject)
    {
        if (_descVehicleType.BusFrontDoor != null && _descVehicleType.BusBackDoor != null)
        {
            if (_isEngineRunning || (!_isEngineRunning && _keyState == 0))
            {
                if (_isBus && !_isIgnitionKey)
                {
                    ApplyEventOpenDoors((bool[])dataBusObject.Value);
                    return;
                }
            }
            
            // With an empty array, every door image of a bus is hidden; other vehicles are handled
            // as usual.
            ApplyEventOpenDoors(new bool[] {});
        }
    }

    /// <summary>
    /// Example: a bus with three door images and state {false, true}. Front indicator off, door 0
    /// off, door 1 on, and door 2 off because it is beyond the state. The back indicator comes on
    /// because an index above 0 is open.
    /// </summary>
    void ApplyEventOpenDoors(bool[] state)
    {
        if (_isBus)
        {
            if (state.Length > 0)
            {
                SetActive(_descVehicleType.BusFrontDoor, state[0]);
            } else {
                SetActive(_descVehicleType.BusFrontDoor, false);
            }
            bool active = false;
            // The loop is bounded by the group's door count, so state entries past it are ignored
            // and cannot turn on the back indicator.
            for (int i = 0; _currentVechicleGroup.vehicleDoors != null && i < _currentVechicleGroup.vehicleDoors.Length; i++)
            {
                if (i >= state.Length)
                    SetActive(_currentVechicleGroup.vehicleDoors[i], false);
                else {
                    SetActive(_currentVechicleGroup.vehicleDoors[i], state[i]);
                    if (i > 0 && state[i])
                        active = true;
                }
            }
            SetActive(_descVehicleType.BusBackDoor, active);
        } else {
            SetActive(_descVehicleType.BusFrontDoor, false);
            SetActive(_descVehicleType.BusBackDoor, false);
            if (_currentVechicleGroup.vehicleDoors != null)
                foreach (UnityEngine.UI.Image door in _currentVechicleGroup.vehicleDoors)
                    SetActive(door, false);
        }
    }
    #endregion

    #region UtilsVehicleType
    /// <summary>
    /// Values that are not a UserVehicleHelper are ignored. An unregistered menu key still updates
    /// _isBus but keeps the previous current group.
    /// </summary>
    void SetVehicleGraphic(DataBusObject dataBusObject)
    {
        if (dataBusObject.Value is VehicleDatabase.UserVehicleHelper)
        {
            var userSettings = dataBusObject.Value as VehicleDatabase.UserVehicleHelper;
            _isBus = userSettings.IsBus();
            foreach (string key in vehicleTypes.Keys)
            {
                if (userSettings.MenuKey == key)
                {
                    _currentVechicleGroup = vehicleTypes[userSettings.MenuKey];
                    // The silhouette shows only while the engine runs with no forced display, and
                    // the doors are then redrawn for the new group.
                    if (_isEngineRunning && !_isIgnitionKey)
                    {
                        vehicleTypes[userSettings.MenuKey].vehicleImage.gameObject.SetActive(true);
                        DrawDoorState(new DataBusObject(DataBusKey.Doors, 	this.GetValue(DataBusKey.Doors, 			new bool[0])));
                        return;
                    }
                    else
                    {
                        vehicleTypes[userSettings.MenuKey].vehicleImage.gameObject.SetActive(false);
                        return;
                    }
                }
            }
        }
    }
    #endregion
}
}
