/*
 * Only holds references and has no behaviour of its own: the public fields and the Serializable
 * nested Cylinder and Bellcrank classes let Unity store the Transform links and show them grouped
 * in the inspector.
 */
using System;
using UnityEngine;

namespace TellaDor
{
    /// <summary>
    /// The moving parts of a backhoe loader: its seat, hydraulic cylinders, axes and bellcranks.
    /// </summary>
    public class BackhoeLoaderDescriptor : MonoBehaviour
    {
        /// <summary>
        /// Each cylinder is described by three transforms: its axis, link and piston.
        /// </summary>
        [Serializable]
        public class Cylinder
        {
            public Transform axis;
            public Transform link;
            public Transform piston;
        }

        /// <summary>
        /// Each bellcrank is described by four transforms, two of them for the bucket.
        /// </summary>
        [Serializable]
        public class Bellcrank
        {
            public Transform axis;
            public Transform bucketAxis;
            public Transform bucketLink;
            public Transform front;
        }

        public Transform RotatingSeat;
        public Cylinder LoaderBoomCylinder;
        public Cylinder LoaderBucketCylinder;
        public Cylinder ExcavatorBucketCylinder;
        public Cylinder ExcavatorStickCylinder;
        public Cylinder ExcavatorSwingCylinder;
        public Transform LoaderBucketAxis;
        public Transform LoaderBoomAxis;
        public Transform LeftStabilizerAxis;
        public Transform RightStabilizerAxis;
        public Bellcrank LoaderShovelBellcrank;
        public Bellcrank LoaderBoomBellcrank;
        public Bellcrank ExcavatorBellcrank;
    }
}
