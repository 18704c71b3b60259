/*
 * Moves the AGX rigid body's center of mass to the world position of a chosen marker object once
 * the body's native instance exists.
 */
using AGXUnity;
using UnityEngine;

[RequireComponent(typeof(RigidBody))]
public class CenterOfMassAGX : AGXUnity.ScriptComponent
{
    public GameObject comPosition;
	
	private RigidBody rb;
    private agx.Frame frameCoM;
	
	protected override bool Initialize()
	{
		rb = GetComponent<RigidBody>();
		rb.GetInitialized<RigidBody>();
		
        frameCoM = rb.Native.getCmFrame();
    	// Only x is negated while y and z are copied, so a marker at (1, 2, 3) gives (-1, 2, 3).
    	rb.Native.setCmPosition(new agx.Vec3(-comPosition.transform.position.x, comPosition.transform.position.y, comPosition.transform.position.z), true);

        return base.Initialize();
	}

}
