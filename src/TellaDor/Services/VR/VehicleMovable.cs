/*
 * Base behaviour, marked obsolete, that listens to one input action and passes each press and
 * release to OnValueChanged, which subclasses implement to move transformToMove. The subscription
 * lasts from Start to OnDestroy.
 */
using System;
using UnityEngine;
using TellaDor.Vehicles;
using Zenject;

namespace TellaDor.Services.VR
{
    [Obsolete("Use UserVehicleBehaviours to handle hardware controls -> VehicleHandlesVehicleBehaviour + descriptores ")]
    public abstract class VehicleMovable : BaseUserVehicleBehaviour
    {
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int signal = 11;
        public string helpName = "";
        public Transform transformToMove;

        [Inject]
        protected IInputService inputService;

        void Start()
        {
            SubscribeToInput();
        }

        void OnDestroy()
        {
            UnsubscribeToInput();
        }

        protected virtual void SubscribeToInput()
        {
            // The same callback handles press and release, told apart by the button state in the
            // event data. signal must stay unchanged until OnDestroy, or the unsubscribe targets
            // another action.
            inputService.SubscribeButtonPressed(InputCallback, signal);
            inputService.SubscribeButtonReleased(InputCallback, signal);
        }

        protected virtual void UnsubscribeToInput()
        {
            inputService.UnsubscribeButtonPressed(InputCallback, signal);
            inputService.UnsubscribeButtonReleased(InputCallback, signal);
        }

        protected void InputCallback(InputEventData data)
        {
            OnValueChanged(data.GetActionId(), data.GetAxis(), data.GetButton());
        }

        public abstract void OnValueChanged(int signal, float axisValue, bool pressedValue);

        /// <summary>
        /// Vector3 is a struct, so the given vector is copied and only the chosen component is
        /// replaced: axis Y, (10, 20, 30) and 45 give (10, 45, 30).
        /// </summary>
        public Vector3 ApplyValueOnAxis(Axis axis, Vector3 baseValue, float valueToApply)
        {
            if (axis == Axis.X)
            {
                baseValue.x = valueToApply;
            }

            if (axis == Axis.Y)
            {
                baseValue.y = valueToApply;
            }

            if (axis == Axis.Z)
            {
                baseValue.z = valueToApply;
            }

            return baseValue;
        }
    }
}
