/*
 * Adds components that depend on the simulator mode once AddComponents is called, which needs the
 * injected mode and container. In training-manager mode it fits a box collider to the renderers
 * and adds OutlineTM to the target object. In simulation mode it attaches SmartAsset components:
 * on the root if it has a Rigidbody, otherwise on each collider's object, or on the target after
 * adding a fitted collider when none exist. Every SmartAsset points back to this root.
 */
using MojoSharp.SmartObjects;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

public class TMSpecialComponents : MonoBehaviour
{
    public GameObject targetRendererObject;

    /// <summary>
    /// The null fallback is written back into this field, so later calls see this GameObject.
    /// </summary>
    [Tooltip("Full GameObject if left empty")] 
    public GameObject objectToFitCollider;

    [Inject]
    private ISimulatorModes simMode;

    [Inject]
    private DiContainer container;

    public void AddComponents()
    {
        if (simMode.IsTrainingManagerMode())
        {
            AddAdjustedCollider();
            // Moves the target to layer 0, Unity's Default layer.
            targetRendererObject.layer = 0;

            container.InstantiateComponent<OutlineTM>(targetRendererObject);
        }
        else if (simMode.IsSimulationMode())
        {
            AddSmartAssets();
        }
    }

    /// <summary>
    /// Renderer bounds are world-axis-aligned. The fit object is therefore moved to the origin with
    /// no rotation while they are measured, and its pose is restored at the end. The collider's
    /// worldToLocalMatrix is also read in that reset pose, which matches the bounds when the target
    /// moves with the fit object.
    /// </summary>
    private void AddAdjustedCollider()
    {
        var col = targetRendererObject.AddComponent<BoxCollider>();
        
        if (objectToFitCollider == null)
        {
            objectToFitCollider = gameObject;
        }
        
        var renderers = objectToFitCollider.GetComponentsInChildren<Renderer>();
        
        Vector3 objectPosition = objectToFitCollider.transform.position;
        
        Quaternion rotation = objectToFitCollider.transform.rotation;
        
        objectToFitCollider.transform.SetPositionAndRotation(Vector3.zero,Quaternion.identity);
        
        // The box starts from the first renderer's bounds, so it holds only the renderers; with
        // no renderers it has zero size at the fit object's pivot.
        var bounds = renderers.Length > 0 ? renderers[0].bounds : new Bounds();
        
        foreach (var rend in renderers)
        {
            bounds.Encapsulate(rend.bounds);
        }
        
        var boundsMatrix = col.transform.worldToLocalMatrix;
        
        // Bounds are in world space, but BoxCollider center and size are local to the collider's
        // transform.
        col.center = boundsMatrix.MultiplyPoint3x4(bounds.center);
        
        // Each local axis length is the sum of the world extents weighted by the absolute matrix
        // entries, which keeps rotated or mirrored axes positive. Under a 90° turn about y, the x
        // and z sizes swap.
        var size = bounds.size;
        col.size = new Vector3(
            Mathf.Abs(boundsMatrix.m00) * size.x + Mathf.Abs(boundsMatrix.m01) * size.y + Mathf.Abs(boundsMatrix.m02) * size.z,
            Mathf.Abs(boundsMatrix.m10) * size.x + Mathf.Abs(boundsMatrix.m11) * size.y + Mathf.Abs(boundsMatrix.m12) * size.z,
            Mathf.Abs(boundsMatrix.m20) * size.x + Mathf.Abs(boundsMatrix.m21) * size.y + Mathf.Abs(boundsMatrix.m22) * size.z);

        objectToFitCollider.transform.SetPositionAndRotation(objectPosition, rotation);
    }
    
    /// <summary>
    /// With a Rigidbody, only the root gets a SmartAsset, even if colliders exist. With no
    /// colliders, a fitted collider is added; a Rigidbody-less object then puts its asset on the
    /// target. Otherwise each collider gets its own asset, so two colliders on one object give it
    /// two assets.
    /// </summary>
    private void AddSmartAssets()
    {
        var rb = gameObject.GetComponent<Rigidbody>();
        
        var colliders = gameObject.GetComponentsInChildren<Collider>();

        if (rb != null)
        {
            InstantiateSmartAsset(gameObject);
        }
        
        if (colliders.Length == 0)
        {
            AddAdjustedCollider();
            
            if (rb == null)
            {
                InstantiateSmartAsset(targetRendererObject);
            }
        }
        else if(rb == null)
        {
            foreach (var col in colliders)
            {
                InstantiateSmartAsset(col.gameObject);
            }
        }
    }
    
    /// <summary>
    /// ParentObject is always this root, not the object the asset is added to.
    /// </summary>
    private void InstantiateSmartAsset(GameObject go)
    {
        var asset = container.InstantiateComponent<SmartAsset>(go);

        asset.ParentObject = gameObject;
    }
}
