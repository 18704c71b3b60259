using System;
using agxCollide;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// Watches the load on the forks: a hit of the forks while they carry a load damages it.
    /// </summary>
    public class ForkPalletController : MonoBehaviour
    {
        private ILifterAGX _forks;
        private ILifter _lifter;

        public event Action OnDamagedLoad;

        private void Start()
        {
            _forks = GetComponent<ILifterAGX>();
            _lifter = GetComponent<ILifter>();
            _forks.OnForkCollision += OnForkCollision;
        }

        private void OnDestroy()
        {
            if (_forks != null)
            {
                _forks.OnForkCollision -= OnForkCollision;
            }
        }

        private void OnForkCollision(GameObject other, GeometryContact contact, Tags[] tags)
        {
            if (_lifter.MassLoaded > 0f)
            {
                OnDamagedLoad?.Invoke();
            }
        }
    }
}
