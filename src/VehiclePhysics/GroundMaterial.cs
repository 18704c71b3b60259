/*
 * Describes one ground surface: its physics material, drag, grip, surface type, effect components
 * and an arbitrary custom data object.
 */
using System;

using UnityEngine;

namespace VehiclePhysics {
	[Serializable]
	public class GroundMaterial {
		public enum SurfaceType
		{
			Hard,
			Soft,
			Neutral
		}

		public PhysicMaterial physicMaterial;
		public float drag;
		public float grip = 1.0f;
		public VPGroundMarksRenderer marksRenderer;
		public VPGroundParticleEmitter particleEmitter;
		public VPGroundRumbleEffect rumbleEffect;
		
		public SurfaceType surfaceType;
		
		public object customData;
	}
}
