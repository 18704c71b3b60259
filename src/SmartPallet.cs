/*
 * Smart object on a spawned pallet that runs its "OnLoad" or "OnUnload" behavior when the main
 * vehicle's lifter loads or unloads this pallet.
 */
using MojoSharp.SmartObjects;
using MojoSharp.SmartObjects.Attributes;
using TellaDor.Messaging.Services;
using TellaDorAPI;
using TellaDorAPI.SmartObjects.Attributes;
using UnityEngine;
using VehicleDynamics;
using Zenject;


public class SmartPallet : SmartObject {
    [Inject]
    private IVehicleService _vehicleService;

    public override void Start() {
        base.Start();

        // Handlers are attached inside the vehicle-ready callback, where the main vehicle's lifter
        // component is fetched.
        _vehicleService.SubscribeVehicleReady(() => {
            ILifterAGX lifter = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ILifterAGX>();
            
            lifter.OnPalletLoad += OnLoad;
            lifter.OnPalletUnload += OnUnload;
         }); 
    }

    [SmartMethod("Method Executed On Pallet Loaded")]
    public void OnLoad(GameObject touchedPallet) {
        // Every SmartPallet subscribes to the same lifter events, so each compares the reported
        // object with its own.
        if (touchedPallet == gameObject) {
            Execute("OnLoad");
        }
    }

    [SmartMethod("Method Executed On Pallet Unloaded")]
    public void OnUnload(GameObject notTouchedPallet) {
        if (notTouchedPallet == gameObject) {
            Execute("OnUnload");
        }
    }
}
