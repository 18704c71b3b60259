/*
 * Base for sensors: an enabled flag and an Update hook.
 */
namespace Perception.Sensor
{
    public abstract class SensorBase
    {
        public bool enabled = true;

        public abstract void Update();
    }
}
