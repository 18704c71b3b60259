/*
 * Stores a list of camera behaviour overrides, one entry per pivot type, on a GameObject that also
 * has a Pivot. Callers look up the entry for a given pivot type. Each entry holds two
 * CAMERA_BEHAVIOUR values, and the second one is named for VR.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using TellaDor.SimulatorModes;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// RequireComponent makes Unity add a Pivot, so the GetComponent call in Awake finds one.
    /// </summary>
    [RequireComponent(typeof(Pivot))]
    public class OverrideBehaviour : MonoBehaviour
    {
        [HideInInspector]
        public List<OverrideBehaviourType> Pivots = new List<OverrideBehaviourType>();
        private Pivot localPivot;
        private void Awake()
        {
            localPivot = GetComponent<Pivot>();
        }

        [Inject]
        private void Resolve(ISimulatorModes simMode)
        {
            if (simMode.IsReplayMode())
            {
                return;
            }

            if(simMode.IsInstructorMode())
            {
                return;
            }
        }

        /// <summary>
        /// Scans the list in order and returns the first entry whose PivotType equals ptype. If two
        /// entries share a type, the later ones are never returned. Null means there is no override
        /// for that type, so callers must check the result.
        /// </summary>
        public OverrideBehaviourType GetOverrideBehaviourType(PIVOT_TYPE ptype)
        {
            for (int i = 0; i < Pivots.Count; i++)
            {
                if (Pivots[i].PivotType == ptype)
                {
                    return Pivots[i];
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Marked Serializable so Unity saves the entries in the component's Pivots list. The enum
    /// fields are stored as their integer values.
    /// </summary>
    [System.Serializable]
    public class OverrideBehaviourType
    {
        public PIVOT_TYPE PivotType;
        public CAMERA_BEHAVIOUR OverrideCameraBehaviour;
        public CAMERA_BEHAVIOUR OverrideCameraBehaviourVR;

        public OverrideBehaviourType(PIVOT_TYPE pivotType)
        {
            PivotType = pivotType;
        }
    }
}
