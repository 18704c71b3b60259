/*
 * Applies an extra braking force to the vehicle's rigidbody while the perception controller
 * reports an emergency area. Init stores the controller and vehicle and subscribes to
 * OnEmergencyArea. Each event restarts the force factor and switches braking on or off.
 * FixedUpdate applies force on every physics step while braking is on, and OnDestroy removes the
 * subscription.
 */
using Perception;
using UnityEngine;
using VehicleDynamics;
using Logger = TellaDor.Tools.Logger;

public class BrakingAreaForce : MonoBehaviour
{
   public float initForceFactor = 0.1f;
   public float maxForceFactor = 7.5f;
   public float timeIncrementFactor = 0.5f;

   private float _currentForceFactor;
   private bool _brakingForce;

   private IVehiclePerceptionController _perceptionController;
   private IVehicle _vehicle;

   public void Init(IVehiclePerceptionController perceptionController, IVehicle vehicle)
   {
      _perceptionController = perceptionController;
      _vehicle = vehicle;
      SubscribeToPerception();
   }

   private void SubscribeToPerception()
   {
      if (ObjectUtil.IsNotNull(_perceptionController))
      {
         _perceptionController.OnEmergencyArea += OnEmergencyArea;
      }
   }

   private void OnEmergencyArea(bool obj)
   {
      // Every event, on or off, restarts the ramp from initForceFactor.
      _currentForceFactor = initForceFactor;
      _brakingForce = obj;
   }

   private void UnsubscribeToPerception()
   {
      if (ObjectUtil.IsNotNull(_perceptionController))
      {
         _perceptionController.OnEmergencyArea -= OnEmergencyArea;
      }
   }

   private void FixedUpdate()
   {
      CalculateBrakingAreaForce();
   }

   private void OnDisable()
   {
      _brakingForce = false;
   }

   private void OnDestroy()
   {
      UnsubscribeToPerception();
   }

   private void CalculateBrakingAreaForce()
   {
      if (_brakingForce == false) return;
      float speed = _vehicle.VehicleRigidbody.SpeedInKilometersPerHour();
      float mass = _vehicle.VehicleRigidbody.Mass;

      // Capped at 1 so that a long step jumps the factor straight to maxForceFactor instead of
      // overshooting it.
      float timeIncrement = Mathf.Min(1, timeIncrementFactor * Time.deltaTime);
      // Eases toward maxForceFactor: with the defaults and a 0.02 s step, timeIncrement is 0.01
      // and the factor goes from 0.1 to 0.99*0.1 + 0.01*7.5 = 0.174.
      _currentForceFactor = (1f - timeIncrement) * _currentForceFactor + timeIncrement * maxForceFactor;
      // Grows with the square of speed, so the push fades quickly as the vehicle slows.
      float force = _currentForceFactor * speed * speed * mass;

      //Calculo el forward si está en movimiento la fuerza sirve para frenar 
      //y si está en parado es para mantenerlo en esa posicion
      Vector3 forceDir = speed > 0 ? Vector3.back : Vector3.forward;
      _vehicle.VehicleRigidbody.AddRelativeForce(forceDir * force);
   }
}
