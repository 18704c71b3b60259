/*
 * Serialized asset holding, for one vehicle id and one camera state, the local transform of each
 * named interior item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services;

[System.Serializable]
public partial class VehicleInteriorPreset : ScriptableObject
{
   [SerializeField]
   [ConstPopup(typeof(VehicleDatabase.MotorVehicleId))]
   public int id;

   [SerializeField] public TCameraState cameraState;

   /// <summary>
   /// Where each interior item goes in this view.
   /// </summary>
   [SerializeField] public List<InteriorData> itemsStatus;

   [System.Serializable]
   public class InteriorData
   {
      public string item;
      public Vector3 localPosition;
      public Vector3 localRotation;
      /// <summary>
      /// Defaults to one so that an entry with no scale set leaves the item at normal size.
      /// </summary>
      public Vector3 localScale = Vector3.one;

      public string ToPrefabName()
      {
         return item;
      }
   }

   public VehicleInteriorPreset()
   {
      itemsStatus = new List<InteriorData>();
   }
}
