// Stand-in for the vehicle physics: the engine's cooling, whose coolant and oil warm from the air's temperature towards their working temperature while the engine runs, faster at higher rpm, and cool back down when it stops.
using UnityEngine;

namespace VehicleDynamics
{
    public class EngineCooling : MonoBehaviour, IEngineTemperatures
    {
        public float ambientTemperature = 20f;
        public float workingTemperature = 90f;
        /// <summary>
        /// Share of the gap to the target temperature closed per second at full rpm, and when
        /// cooling down.
        /// </summary>
        public float warmingRate = 0.05f;
        public float coolingRate = 0.01f;

        private IEngine _engine;

        public float WaterTemperature { get; private set; }

        public float OilTemperature => WaterTemperature;

        private void Awake()
        {
            _engine = GetComponent<IEngine>();
            WaterTemperature = ambientTemperature;
        }

        private void Update()
        {
            bool working = _engine.IsWorking();
            float target = working ? workingTemperature : ambientTemperature;
            float rate = working ? warmingRate * _engine.Rpm() / _engine.MaxRpm : coolingRate;
            WaterTemperature += (target - WaterTemperature) * Mathf.Min(1f, rate * Time.deltaTime);
        }
    }
}
