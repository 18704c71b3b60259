// Stand-in for the vehicle physics of an AGX forklift's lifter: the load, height and shift of its forks as AGX leaves them, their commands as the driver's levers set them (`Lift`, `Tilt`, `SideShift`, `ForwardShift`, -1 to 1), and the contacts of the forks and the pallets loaded that AGX reports.
using System;
using agxCollide;
using TellaDor.Services;
using TellaDor.Services.Algoryx;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class AGXLifter : MonoBehaviour, ILifter, IFork, ILifterAGX
    {
        public float massLoaded;
        public float forwardShift;
        public float height;
        public float tiltCommand, liftCommand, sideCommand, shiftCommand;

        [Inject]
        private IInputService _input;

        private int _liftAction, _tiltAction, _sideAction, _shiftAction;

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

        private void Start()
        {
            _liftAction = _input.GetActionId("Lift");
            _tiltAction = _input.GetActionId("Tilt");
            _sideAction = _input.GetActionId("SideShift");
            _shiftAction = _input.GetActionId("ForwardShift");
        }

        private void Update()
        {
            liftCommand = _input.GetAxis(_liftAction);
            tiltCommand = _input.GetAxis(_tiltAction);
            sideCommand = _input.GetAxis(_sideAction);
            shiftCommand = _input.GetAxis(_shiftAction);
        }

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
