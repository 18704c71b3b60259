/*
 * ScriptableObject asset of inspector flags, one for each HUD panel or on-board aid that a vehicle
 * type may have, along with the load types it allows.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// The HUD panels and on-board aids a vehicle type has.
    /// </summary>
    public class HUDConfigurationParametersData : ScriptableObject
    {
        public bool AllowableLoad;
        /// <summary>
        /// Starts as an empty list, so a freshly created asset never holds a null list.
        /// </summary>
        public List<LoadTypeId> AllowableLoadTypeList = new List<LoadTypeId>();
        public bool AllowableLoadType;
        public bool AllowablePILoadCategory;
        public bool Inclinometer;
        public bool AllowableLoadViscosity;
        public bool SpeedLimiterOnBoard;
        public bool ParkingSensorOnBoard;
        public bool BrakeAssistantDevice;
        public bool CruiseSpeedOnBoard;
        public bool BlindSpotOnBoard;
        public bool SnowThickness;
        public bool AvailableChains;
        public bool WindDirection;
        public bool WindIntensity;
        public bool ABS;
        public bool ASR;
        public bool ESP;
        public bool IsAdaptedForHandicapped;
    }
}
