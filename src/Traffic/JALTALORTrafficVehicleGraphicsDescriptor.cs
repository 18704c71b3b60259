using UnityEngine;
/// <summary>
/// The model piece of a traffic vehicle: the minimap icon, dust and dip light with the pivots
/// they go under, and the clones made of them.
/// </summary>
public class JALTALORTrafficVehicleGraphicsDescriptor : MonoBehaviour
{
    public GameObject MinimapIcon;
    public Transform MinimapIconPivot;
    public ParticleSystem DustParticleSystem;
    public Transform DustParticleSystemPivot;
    public ParticleSystem DustParticleClone;
    public Light DipLight;
    public Transform DipLightPivot;
    public GameObject DipLightClone;
    public Renderer ChasisRenderer;
}
