/*
 * Drives a kinematic AGX rigid body so it tracks a target transform's pose every physics step.
 */
using AGXUnity;
using UnityEngine;
using AGXUnity.Utils;

public class KinematicRBFollowAGX : MonoBehaviour
{
    public Transform Target;
    private RigidBody _rigidBody;
    // Start is called before the first frame update
    void Start()
    {
        _rigidBody = GetComponent<RigidBody>();
        _rigidBody.MotionControl = agx.RigidBody.MotionControl.KINEMATICS;
    }

    void FixedUpdate()
    {
        // Position and rotation are converted to AGX handedness, and the body is given velocities
        // to reach the target within one fixed timestep.
        _rigidBody.Native.moveTo(Target.position.ToHandedVec3(), Target.rotation.ToHandedQuat(), Time.fixedDeltaTime);
    }
}
