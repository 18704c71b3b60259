/*
 * Maps a PIVOT_TYPE to the TCameraState value with the same name.
 */
using UnityEngine.XR;
using UnityEngine;
using TellaDor.SimulatorModes;
using Zenject;
using VehicleDynamics;

namespace TellaDor.Services.AWSCamera
{
    public static class PivotTypeExtensions
    {
        /// <summary>
        /// This is a plain static method, not an extension method, so it is called as
        /// PivotTypeExtensions.Convert(pivot).
        /// </summary>
        public static TCameraState Convert(PIVOT_TYPE pivot)
        {
            // DRIVING is the default, so a pivot type with no case below returns DRIVING rather
            // than causing an error.
            TCameraState returnState = TCameraState.DRIVING;

            switch (pivot)
            {
                case PIVOT_TYPE.CINEMATIC:
                    returnState = TCameraState.CINEMATIC;
                    break;
                case PIVOT_TYPE.DRIVING:
                    returnState = TCameraState.DRIVING;
                    break;
                case PIVOT_TYPE.EXTERNAL:
                    returnState = TCameraState.EXTERNAL;
                    break;
                case PIVOT_TYPE.SCENE:
                    returnState = TCameraState.SCENE;
                    break;
                case PIVOT_TYPE.TRAFFIC:
                    returnState = TCameraState.TRAFFIC;
                    break;
            }

            return returnState;
        }
    }
}
