/*
 * Drives one traffic light from elapsed time. While cycling, Update adds the frame time, and once
 * the current state's duration has passed it moves to the next of three states and restarts the
 * count. Show writes each state into tsTrafficLight and, when a graphic has been attached, turns
 * on only that state's lamp. SetTrafficLightOn applies an external state, elapsed time and barrier
 * angle; it works whether or not cycling has been disabled.
 */
using UnityEngine;

namespace Authoring.Core
{
    /// <summary>
    /// Cycles a light green, yellow, red by its times, setting the lanes' light and the lamps; a
    /// disabled light only follows the states it is given.
    /// </summary>
    public class LogicTrafficLight : MonoBehaviour
    {
        public int _id;
        public TSTrafficLight tsTrafficLight;
        public float greenTime = 20f;
        public float yellowTime = 3f;
        public float redTime = 20f;
        /// <summary>
        /// Seconds spent in the current state.
        /// </summary>
        public float currentTime;
        public GameObject greenLight;
        public GameObject barrier;

        private GraphicTrafficLight _graphic;
        private bool _cycling = true;

        public void InitializeTrafficLight(GraphicTrafficLight graphic)
        {
            _graphic = graphic;
            greenLight = graphic.green;
            barrier = graphic.barrier;
            // Shows the current state at once so the lamps match it.
            Show(LightOn());
        }

        public void DisableTrafficLight()
        {
            _cycling = false;
        }

        public TSTrafficLight.LightType LightOn() => tsTrafficLight.state;

        public void SetTrafficLightOn(TSTrafficLight.LightType lightType, int timer, int rotX)
        {
            currentTime = timer;
            // Tilts the barrier about its local x axis by rotX degrees.
            barrier.transform.localRotation = Quaternion.Euler(rotX, 0, 0);
            Show(lightType);
        }

        private void Update()
        {
            if (!_cycling)
            {
                return;
            }
            currentTime += Time.deltaTime;
            TSTrafficLight.LightType state = LightOn();
            float duration = state == TSTrafficLight.LightType.Green ? greenTime : state == TSTrafficLight.LightType.Yellow ? yellowTime : redTime;
            if (currentTime >= duration)
            {
                // Any overshoot past the duration is dropped.
                currentTime = 0;
                // Moves to the next enum value and wraps back to the first after the third.
                Show((TSTrafficLight.LightType)(((int)state + 1) % 3));
            }
        }

        private void Show(TSTrafficLight.LightType lightType)
        {
            tsTrafficLight.SetState(lightType);
            // The graphic is optional; without one only tsTrafficLight changes.
            if (ObjectUtil.IsNotNull(_graphic))
            {
                _graphic.green.SetActive(lightType == TSTrafficLight.LightType.Green);
                _graphic.yellow.SetActive(lightType == TSTrafficLight.LightType.Yellow);
                _graphic.red.SetActive(lightType == TSTrafficLight.LightType.Red);
            }
        }
    }
}
