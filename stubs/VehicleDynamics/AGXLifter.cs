// Stand-in for the vehicle physics of an AGX forklift's lifter: the load, height, shift and axis commands of its forks as AGX leaves them, and the contacts of the forks and the pallets loaded that AGX reports.
using System;
using agxCollide;
using TellaDor.Services.Algoryx;
using UnityEngine;

namespace VehicleDynamics
{
    public class AGXLifter : MonoBehaviour, ILifter, IFork, ILifterAGX
    {
        public float massLoaded;
        public float forwardShift;
        public float height;
        public float tiltCommand, liftCommand, sideCommand, shiftCommand;

        public event Action<GameObject, GeometryContact, Tags[]> OnForkCollision;
        public event Action<GameObject> OnForkTouchingGround;
        public event Action OnForkIsNotTouchingGround;
        public event Action<GameObject> OnPalletLoad;
        public event Action<GameObject> OnPalletUnload;

        public float MassLoaded => massLoaded;

        public float ForwardShiftValue => forwardShift;

        public float Height => height;

        public bool IsTiltActive => tiltCommand != 0f;

        public float NormalizedTiltSpeedCmd => tiltCommand;

        public bool IsLiftActive => liftCommand != 0f;

        public float NormalizedLifterSpeedCmd => liftCommand;

        public bool IsSideActive => sideCommand != 0f;

        public float NormalizedSideSpeedCmd => sideCommand;

        public bool IsShiftActive => shiftCommand != 0f;

        public float NormalizedShiftSpeedCmd => shiftCommand;

        public ForkPalletController GetPalletController() => GetComponent<ForkPalletController>();

        public bool IsMoving() => IsLiftActive || IsTiltActive || IsSideActive;

        public Movement GetMovement()
        {
            if (IsLiftActive)
            {
                return liftCommand > 0f ? Movement.UP : Movement.DOWN;
            }
            if (IsTiltActive)
            {
                return tiltCommand > 0f ? Movement.PITCH_UP : Movement.PITCH_DOWN;
            }
            return sideCommand > 0f ? Movement.R : Movement.L;
        }

        /// <summary>
        /// A contact of the forks with another object, as AGX reports it.
        /// </summary>
        public void ForkContact(GameObject other, GeometryContact contact)
        {
            OnForkCollision?.Invoke(other, contact, AlgoryxGeometry.TagsOf(other));
        }

        public void ForkOnGround(GameObject ground) => OnForkTouchingGround?.Invoke(ground);

        public void PalletLoaded(GameObject pallet) => OnPalletLoad?.Invoke(pallet);
    }
}
