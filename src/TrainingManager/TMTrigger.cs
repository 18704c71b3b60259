/*
 * A trigger volume of an exercise: its name, position, angle, size, halo type, visibility and
 * scripts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TrainingManager
{
    public class TMTrigger
    {
        public string Name;
        public Vector3 Position;
        public Vector3 Angle;
        public Vector3 Size;
        public string HaloType;
        public bool Visible;
        /// <summary>
        /// A new trigger starts enabled, while Visible starts false.
        /// </summary>
        public bool Enabled = true;
        public List<TMScript> Scripts = new List<TMScript>();
    }
}
