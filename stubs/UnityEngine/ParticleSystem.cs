// Stand-in for UnityEngine: a particle system keeping its emission switch, start speed and lifetime, and its trigger switch, set through its modules.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool _emissionEnabled = true;
        private float _startSpeed = 5f;
        private float _startLifetime = 5f;
        private bool _triggerEnabled;

        public TriggerModule trigger => new TriggerModule { _system = this };

        public struct TriggerModule
        {
            internal ParticleSystem _system;

            public bool enabled
            {
                get => _system._triggerEnabled;
                set => _system._triggerEnabled = value;
            }

            /// <summary>
            /// Does nothing in this stub; in Unity it registers the collider that the trigger
            /// module tests particles against.
            /// </summary>
            public void SetCollider(int index, Component collider)
            {
            }
        }

        public EmissionModule emission => new EmissionModule { _system = this };

        public MainModule main => new MainModule { _system = this };

        public struct EmissionModule
        {
            internal ParticleSystem _system;

            public bool enabled
            {
                get => _system._emissionEnabled;
                set => _system._emissionEnabled = value;
            }
        }

        public struct MainModule
        {
            internal ParticleSystem _system;

            public MinMaxCurve startLifetime
            {
                get => new MinMaxCurve { constant = _system._startLifetime };
                set => _system._startLifetime = value.constant;
            }

            public MinMaxCurve startSpeed
            {
                get => new MinMaxCurve { constant = _system._startSpeed };
                set => _system._startSpeed = value.constant;
            }
        }

        public struct MinMaxCurve
        {
            public float constant;
        }
    }
}
