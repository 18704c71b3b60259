/*
 * Rotates transformToMove between two angles on one local axis as a mapped button is pressed and
 * released.
 */
using System;

namespace TellaDor.Services.VR
{
    [Obsolete("Use UserVehicleBehaviours to handle hardware controls -> VehicleHandlesVehicleBehaviour + descriptores ")]
    public class VehicleMovableAxisButton : VehicleMovable
    {
        public float initialPosition;
        public float pressedPosition;

        public Axis buttonAxis = Axis.Y;

        public override void OnValueChanged(int signal, float axisValue, bool pressedValue)
        {
            if (pressedValue)
            {
                Apply(pressedPosition);
            }
            else
            {
                Apply(initialPosition);
            }
        }

        private void Apply(float value)
        {
            // Angles are local Euler degrees: with buttonAxis Y and pressedPosition 15, pressing
            // sets the local Y rotation to 15 and keeps X and Z.
            transformToMove.localEulerAngles = ApplyValueOnAxis(buttonAxis, transformToMove.localEulerAngles, value);
        }
    }
}
