using System.Collections.Generic;
using UnityEngine;

namespace TrainingManager
{
    /// <summary>
    /// A pallet of a Training Manager exercise: its kind (a TMPalletController.PalletType), place
    /// and scripts.
    /// </summary>
    public class TMPallet
    {
        public string Name;
        public int Type;
        public Vector3 Position;
        public Vector3 Angle;
        public List<TMScript> Scripts = new List<TMScript>();
    }
}
