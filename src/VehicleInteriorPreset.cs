using System;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services;

[System.Serializable]
public partial class VehicleInteriorPreset : ScriptableObject
{
   /// <summary>
   /// Matched with cameraState to pick this preset for a vehicle and camera view.
   /// </summary>
   [SerializeField]
   [ConstPopup(typeof(VehicleDatabase.MotorVehicleId))]
   public int id;

   [SerializeField] public TCameraState cameraState;

   public VehicleInteriorPreset()
   {
      // Starts with an empty item list so a new preset has no null list to iterate.
      itemsStatus = new List<InteriorData>();
   }
}
