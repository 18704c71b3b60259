/*
 * Holds per-prefab data for one vehicle's lights: serialized lamp arrays for each light kind, the
 * blink time, the automatic rotary flag, and the material names that mark lamp materials. The
 * controller reads these through the read-only properties. Vehicle locates the mesh descriptor
 * among the parent's children so that LightsMaterial can filter its shared materials.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VehicleLightsDescriptor : MonoBehaviour {

	[SerializeField]
	private bool _automaticRotaryLight = false;

	/// <summary>
	/// Value passed to Blink; the controller uses only the first descriptor's value.
	/// </summary>
	public float blinkTime = 0.5f;

	/// <summary>
	/// Names compared against material names once the " (Instance)" suffix is removed.
	/// </summary>
	public string[] materialNames;

	public Light[] positionLights;
	public Light[] beamLights;
	public Light[] fullBeamLights;
	public Light[] rearFogLights;
	public Light[] frontFogLights;
	public Light[] leftBlinkerLights;
	public Light[] rightBlinkerLights;
	public Light[] rearGearLights;
	public Light[] brakeLights;
	public Light[] rearEmergencyLights;
	public Light[] rotatingLights;
	public Light[] frontWorkLights;
	public Light[] backWorkLights;

	private VehicleMeshDescriptor vehicle;
	/// <summary>
	/// Collects non-null shared materials of the main mesh whose name, stripped of " (Instance)",
	/// is listed in materialNames, each one once; for example, "Lamp (Instance)" matches an entry
	/// "Lamp".
	/// </summary>
	public List<Material> LightsMaterial {
		get {
			List<Material> materials = new List<Material>();

			foreach (var material in Vehicle.mainSkinnedMesh.sharedMaterials) {
				if (!ObjectUtil.IsNull(material) && materialNames.Contains(material.name.Replace(" (Instance)", "")) && !materials.Contains(material)) {
					materials.Add(material);
				}
			}
			return materials;
		}
	}

	/// <summary>
	/// Searched lazily among the parent's children, inactive ones included, and cached; it is
	/// searched again whenever the cached value is null, so the descriptor needs a parent
	/// transform.
	/// </summary>
	public VehicleMeshDescriptor Vehicle {
		get {
			if (ObjectUtil.IsNull(vehicle)) {
				vehicle = transform.parent.GetComponentInChildren<VehicleMeshDescriptor>(true);
			}
			return vehicle;
		}
	}
	public Light[] PositionLights { get { return positionLights; } }
	public Light[] BeamLights { get { return beamLights; } }
	public Light[] FullBeamLights { get { return fullBeamLights; } }
	public Light[] RearFogLights { get { return rearFogLights; } }
	public Light[] FrontFogLights { get { return frontFogLights; } }
	public Light[] LeftBlinkerLights { get { return leftBlinkerLights; } }
	public Light[] RightBlinkerLights { get { return rightBlinkerLights; } }
	public Light[] RearGearLights { get { return rearGearLights; } }
	public Light[] BrakeLights { get { return brakeLights; } }
	public Light[] RearEmergencyLights { get { return rearEmergencyLights; } }
	public Light[] RotatingLights { get { return rotatingLights; } }
	public Light[] FrontWorkLights { get { return frontWorkLights; } }
	public Light[] BackWorkLights { get { return backWorkLights; } }
	public float BlinkTime { get { return blinkTime; } }

	public bool AutomaticRotaryLight { get { return _automaticRotaryLight; } }
}
