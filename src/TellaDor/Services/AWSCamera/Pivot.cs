/*
 * Marks a GameObject as a camera pivot with a string Id and a list of entries per pivot type that
 * hold position and rotation offsets. Lookups return the first entry of a given type. An entry
 * returns its VR offsets only when OverrideVr is set and an XR device is present at the moment the
 * property is read.
 */
using System.Collections.Generic;
using UnityEngine.XR;
using UnityEngine;
using TellaDor.SimulatorModes;
using Zenject;
using VehicleDynamics;

namespace TellaDor.Services.AWSCamera
{
    public class Pivot : MonoBehaviour
    {
        [HideInInspector]
        public List<PivotTypeIsUsed> Pivots = new List<PivotTypeIsUsed>();

        /// <summary>
        /// Serialized so the Id set in the editor is saved with the scene. OverridePivotInPI
        /// compares this Id, not object references, to decide whether a pivot event concerns it.
        /// </summary>
        [SerializeField]
        private string id;
        public string Id { get { return id; } set { id = value; } }

        /// <summary>
        /// True when any entry has this type, whatever that entry's IsActive value is.
        /// </summary>
        public bool IsPivotTypeActive(PIVOT_TYPE ptype)
        {
            for (int i = 0; i < Pivots.Count; i++)
            {
                if (Pivots[i].pivotType == ptype)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first matching entry, or null if none matches. If types are duplicated, the
        /// later entries are never returned.
        /// </summary>
        public PivotTypeIsUsed GetPivotTypeInfo(PIVOT_TYPE ptype)
        {
            for (int i = 0; i < Pivots.Count; i++)
            {
                if (Pivots[i].pivotType == ptype)
                {
                    return Pivots[i];
                }
            }

            return null;
        }

        public override string ToString()
        {
            // Pivots is formatted with the list's own ToString, which gives its type name rather
            // than its entries.
            return string.Format("[Pivot: id={0}, Pivots={1}]", id, Pivots);
        }

    }

    [System.Serializable]
    public partial class PivotTypeIsUsed
    {
        public Vector3 positionOffset;
        public Vector3 rotationOffset;
        public Vector3 positionOffsetVR;
        public Vector3 rotationOffsetVR;
        public PIVOT_TYPE pivotType = PIVOT_TYPE.DRIVING;
        public bool IsActive;
        public bool OverrideVr;
        /// <summary>
        /// Decided on every read, so the result can change between reads if an XR device connects
        /// or disconnects.
        /// </summary>
        public Vector3 PositionOffset { get { return ShouldOverride() ? positionOffsetVR : positionOffset; } } 
        public Vector3 RotationOffset { get { return ShouldOverride() ? rotationOffsetVR : rotationOffset; } }

        public PivotTypeIsUsed(PIVOT_TYPE pType, bool active)
        {
            pivotType = pType;
            IsActive = active;
        }

        public override string ToString()
        {
            // Prints the plain non-VR fields rather than the PositionOffset and RotationOffset
            // properties, so VR offsets never appear here.
            return string.Format("[PivotTypeIsUsed: pivotType={0}, IsActive={1}, PositionOffset={2}, RotationOffset={3}]", pivotType, IsActive, positionOffset, rotationOffset);
        }

        private bool ShouldOverride()
        {
            return OverrideVr && XRDevice.isPresent;
        }
    }
}
