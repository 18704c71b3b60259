// Stand-in for the vehicle physics: a bus's passengers as its load, the share of its places taken.
using System;
using UnityEngine;

namespace VehicleDynamics
{
    public class BusPassengers : MonoBehaviour, ICargo
    {
        public int places = 40;
        public int passengers;

        public event Action OnLoadChanged;

        public float FillLevel() => (float)passengers / places;
    }
}
