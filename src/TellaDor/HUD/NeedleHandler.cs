/*
 * Moves gauge needles smoothly toward a value read every frame. A register call starts an endless
 * coroutine owned by this handler. That coroutine maps the clamped absolute value to an angle,
 * eases the pivot toward it, and snaps once within 0.1 degrees. Close and UnRegisterNeedle stop
 * every coroutine started for this instance, so one call stops all of its needles.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    public class NeedleHandler
    {
        /// <summary>
        /// Fallback easing rate used when a needle's own Velocity is 0.
        /// </summary>
        public float NeedleVelocity = 5.0f;
        
        private IDataBusService _dataBusService;
        private ICoroutineService _coroutineService;
        
        public NeedleHandler(float needleVelocity, IDataBusService dataBus, ICoroutineService coroutineService)
        {
            NeedleVelocity = needleVelocity;
            _dataBusService = dataBus;
            _coroutineService = coroutineService;
        }

        /// <summary>
        /// Missing keys read as 0; a value that is present must be a float.
        /// </summary>
        public float NeedleValueFor(DataBusKey id)
        {
            if (_dataBusService.TryRead(id, out var result))
                return (float)result.Value;

            return 0.0f;
        }

        public void RegisterNeedle(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            _coroutineService.StartCoroutine(this, SmoothRotation(needle, needleValue));
        }
        
        public void RegisterNeedleInBounds(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            _coroutineService.StartCoroutine(this, SmoothRotationInBounds(needle, needleValue));
        }

        public void UnRegisterNeedle()
        {
            _coroutineService.StopAllCoroutines(this);
        }

        /// <summary>
        /// Folds angles into -180..180, so a pivot reading of 350 compares as -10 against the
        /// destination.
        /// </summary>
        public IEnumerator<float> SmoothRotation(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            float currentValue = KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
            float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, needleValue));
            
            while(true)
            {
                // The target is sampled before the wait, so each frame eases toward the value read
                // one frame earlier.
                destinationValue = KeepAngleInBounds(CalculateRotation(needle, CalculateNeedleValue(needle, needleValue)));

                yield return CoroutineUtils.WaitForTheNextFrame();

                if (Math.Abs(destinationValue - currentValue) < 0.1f)
                {
                    SetRotation(needle.Pivot, destinationValue);
                    continue;
                }
                
                // Lerp closes a share of velocity × deltaTime of the remaining gap: at 5 and 0.02
                // s, one tenth per frame.
                currentValue = KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, (needle.Velocity != 0f ? needle.Velocity : NeedleVelocity) * Time.deltaTime));
                SetRotation(needle.Pivot, currentValue);
            }
        }
        
        /// <summary>
        /// Same easing as SmoothRotation, but angles are used as read and computed, without
        /// folding.
        /// </summary>
        public IEnumerator<float> SmoothRotationInBounds(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            float currentValue = needle.Pivot.localEulerAngles.z;
            float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, needleValue));
            
            while(true)
            {
                destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, needleValue));

                yield return CoroutineUtils.WaitForTheNextFrame();

                if (Math.Abs(destinationValue - currentValue) < 0.1f)
                {
                    SetRotation(needle.Pivot, destinationValue);
                    continue;
                }
                
                currentValue = Mathf.Lerp(currentValue, destinationValue, (needle.Velocity != 0f ? needle.Velocity : NeedleVelocity) * Time.deltaTime);
                SetRotation(needle.Pivot, currentValue);
            }
        }

        /// <summary>
        /// Unlike the two loops above, this one ends once the gap is within 0.1 degrees at the loop
        /// check, and it always uses NeedleVelocity.
        /// </summary>
        protected IEnumerator<float> SmoothReverseRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            float currentValue = needle.Pivot.localEulerAngles.z;
            float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));

            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));
                
                yield return CoroutineUtils.WaitForTheNextFrame();

                if (Math.Abs(destinationValue - currentValue) < 0.1f)
                {
                    SetRotation(needle.Pivot, destinationValue);
                    continue;
                }

                currentValue = Mathf.Lerp(currentValue, destinationValue, NeedleVelocity * Time.deltaTime);
                SetRotation(needle.Pivot, currentValue);
            }
        }

        public float CalculateRotation(AbstractHComponentDescriptor.Needle needle, float value)
        {
            // Linear map: with values 0 to 200 over 210 to -30 degrees, 50 gives 210 + (-240 /
            // 200) × 50 = 150.
            return needle.MinValueRotation + (needle.MaxValueRotation - needle.MinValueRotation) / (needle.MaxValue - needle.MinValue) * (value - needle.MinValue);
        }

        public void SetRotation(Transform pivot, float rotation)
        {
            // Unity's bool test on a Transform also skips a destroyed pivot.
            if (pivot) 
                pivot.localEulerAngles = Vector3.forward * rotation;
        }

        /// <summary>
        /// Examples: 350 becomes -10 and -200 becomes 160.
        /// </summary>
        public float KeepAngleInBounds(float currentValue)
        {
            while (currentValue > 180)currentValue -= 360;
            while (currentValue < -180)currentValue += 360;
            return currentValue;
        }

        public float CalculateNeedleValue(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            // Negative readings count by their size, so -30 shows as 30; the result is then
            // clamped to the needle's range.
            return Mathf.Clamp(Mathf.Abs(value()), needle.MinValue, needle.MaxValue);
        }

        public void Close()
        {
            _coroutineService.StopAllCoroutines(this);
        }
    }
}
