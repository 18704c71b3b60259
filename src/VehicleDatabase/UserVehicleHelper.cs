using System;
using System.Collections.Generic;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.Statistics;
using TellaDor.Services.Telemetry;
using VehicleDatabase.DataModel;
using VehicleBuilder;
using VehicleDynamics;

using UnityEngine;

namespace VehicleDatabase
{
	public class UserVehicleHelper : VehicleHelper, IStaticInfo
	{
		public UserVehicle UserVehicle { get; private set; }

		public MotorVehicleHelper MotorVehicle { get; private set; }

		public List<TrailerHelper> Trailers { get; private set; }

		public string MenuKey
		{ 
			get { return this.UserVehicle.key; }
		}

		/// <summary>
		/// Builds helpers for the motor vehicle and for each trailer id, keeping the trailer order.
		/// </summary>
		public override void Init(UserData userData, int id)
		{
			this.UserVehicle = userData.userVehicles.GetById(id);
			base.item = this.UserVehicle;

			this.MotorVehicle = new MotorVehicleHelper();
			MotorVehicle.Init(userData, this.UserVehicle.motorVehicleId);

			// An empty trailer id list gives an empty Trailers list, not null.
			int trailerCount = this.UserVehicle.trailersId.Count;
			this.Trailers = new List<TrailerHelper>();
			for (int i = 0; i < trailerCount; i++)
			{
				TrailerHelper trailerHelper = new TrailerHelper();
				int trailerId = this.UserVehicle.trailersId[i];
				trailerHelper.Init(userData, trailerId);
				this.Trailers.Add(trailerHelper);
			}
		}

		/// <summary>
		/// Slot 13 is read without an Exists check, so these accessors expect the slot to be
		/// present and to hold HUDConfigurationParametersData.
		/// </summary>
		public bool AllowableLoad()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).AllowableLoad;
		}

		public List<LoadTypeId> AllowableLoadTypeList()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).AllowableLoadTypeList;
		}

		public bool AllowableLoadType()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).AllowableLoadType;
		}

		public bool AllowableLoadLevel()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).AllowablePILoadCategory;
		}

		public bool Inclinometer()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).Inclinometer;
		}

		public bool AllowableLoadViscosity()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).AllowableLoadViscosity;
		}

		public bool SpeedLimiterOnBoard()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).SpeedLimiterOnBoard;
		}

		public bool ParkingSensorOnBoard()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).ParkingSensorOnBoard;
		}

		public bool BrakeAssistantDevice()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).BrakeAssistantDevice;
		}

		public bool CruiseSpeedOnBoard()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).CruiseSpeedOnBoard;
		}

		public bool BlindSpotOnBoardOnBoard()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).BlindSpotOnBoard;
		}

		public bool HasSnowThickness()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).SnowThickness;
		}
		public bool HasChainsAvailable()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).AvailableChains;
		}
		public bool HasWindDirection()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).WindDirection;
		}
		public bool HasWindIntensity()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).WindIntensity;
		}

		public bool ABS()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).ABS;
		}

		public bool ASR()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).ASR;
		}

		public bool ESP()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).ESP;
		}

		public bool IsAdaptedForHandicapped()
		{
			return ((item.values.ReadObject(13) as HUDConfigurationParametersData)).IsAdaptedForHandicapped;
		}

		public HUDVehicleData HudData
		{
			// Slots 8, 12 and 13 are read without an Exists check; the other slots return null
			// when they are absent.
			get { return (item.values.ReadObject(8)) as HUDVehicleData; }
		}

		public CustomServicesDefinition CustomServiceImpl
		{
			get
			{
				return (item.values.Exists(14)) ? (item.values.ReadObject(14)) as CustomServicesDefinition : null;
			}
		}

		public CameraVehicleData CameraData
		{
			get { return (item.values.Exists(0)) ? (item.values.ReadObject(0)) as CameraVehicleData : null; }
		}

		public VehicleCameraSettings CameraSettings
		{
			get
			{ return (item.values.Exists(5)) ? (item.values.ReadObject(5)) as VehicleCameraSettings : null; }
		}

		public HUDConfigurationParametersData HudConfigurationParameters
		{
			get { return (item.values.ReadObject(13)) as HUDConfigurationParametersData; }
		}

		public VehicleAllowedLanes VehicleAllowedLanes
		{
			get { return (item.values.ReadObject(12)) as VehicleAllowedLanes; }
		}

		public InfractionFilter InfractionFilter
		{
			get
			{
				return (item.values.Exists(9)) ? (item.values.ReadObject(9)) as InfractionFilter : null;
			}
		}

		public TelemetryFilter TelemetryFilter
		{
			get
			{
				return (item.values.Exists(11)) ? (item.values.ReadObject(11)) as TelemetryFilter : null;
			}
		}

		public TelemetryToBabel TelemetryToBabel
		{
			get
			{
				// An absent slot 6 falls back to the DefaultTelemetryToBabel resource instead of
				// null.
				return (item.values.Exists(6)) ? (item.values.ReadObject(6)) as TelemetryToBabel : (TelemetryToBabel)Resources.Load("DefaultTelemetryToBabel");
			}
		}

		public StatisticsFilter StatisticsFilter
		{
			get
			{
				return (item.values.Exists(4)) ? (item.values.ReadObject(4)) as StatisticsFilter : null;
			}
		}

		public VehicleSounds VehicleSounds
		{
			get { return (item.values.Exists(3)) ? (item.values.ReadObject(3)) as VehicleSounds : null; }
		}

		public PathFinding.GraphAsset CommonGraph
		{
			get { return GetValue<PathFinding.GraphAsset> (7); }
		}

		public PathFinding.GraphAsset HandicappedGraph
		{
			get { return GetValue<PathFinding.GraphAsset>(10); }
		}

		/// <summary>
		/// A direct cast, so a slot that exists but holds another type throws; a missing slot
		/// returns null.
		/// </summary>
		T GetValue<T>(int id) where T : UnityEngine.Object
		{
			return (item.values.Exists(id)) ? (T)item.values.ReadObject(id) : default(T);
		}
	}
}
