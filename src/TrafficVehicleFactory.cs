/*
 * Assembles a traffic vehicle from a piece collection and reports the finished root object through
 * a callback. Create hands the collection to its own loader. Once all pieces are loaded,
 * OnVehicleLoaded instantiates the root, physics and graphics objects and parents the last two
 * under the root. It then either wires the physics and graphics descriptors, lights and wheels
 * into the car's components, or, for pedestrians, asks the graphics descriptor to build a random
 * pedestrian; both paths end in the same callback.
 */
using Zenject;
using TellaDor.Services;
using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleFactory;
using Assets.platform.traffic.Core.iTS.Simple_Car_Physics.Scripts;

public class TrafficVehicleFactory : VehicleFactory.BaseTrafficVehicleFactory
{
    TellaDor.Services.IGameObjectCreationService _gameObjectCreationService;
    Action<GameObject> _onVehicleCreatedAction;

    /// <summary>
    /// Names of graphics objects already warned about for lacking a WheelsPivotDescriptor, so each
    /// name is warned about once per factory.
    /// </summary>
    List<string> _warninGraphicsDescriptors = new List<string>();
    public TrafficVehicleFactory(TellaDor.Services.IGameObjectCreationService gameObjectCreationService, DiContainer container) : base(container)
    {
        _gameObjectCreationService = gameObjectCreationService;
    }

    /// <summary>
    /// The callback is kept in a single field, so a Create started before an earlier one finishes
    /// replaces the callback that the earlier vehicle will be reported to.
    /// </summary>
    public void Create(TrafficVehiclePieceCollection vehiclePieceCollection, Action<GameObject> onvehiclecreatedAction)
    {
        _onVehicleCreatedAction = onvehiclecreatedAction;
        vehiclePieceCollection.Setup(_gameObjectCreationService, OnVehicleLoaded);
    }

    private void ResolveDescriptors(GameObject root, GameObject physics, GameObject graphics)
    {
        JALTALORTrafficSimpleCar jaltalorTrafficSimpleCar = root.GetComponent<JALTALORTrafficSimpleCar>();
        JALTALORTrafficAI jaltalorTrafficAI = root.GetComponent<JALTALORTrafficAI>();
        // graphicsDescriptor holds the physics piece's descriptor and physicsDescriptor holds the
        // graphics piece's; the assignments below pair each with the matching property by type.
        JALTALORTrafficVehiclePhysicsDescriptor graphicsDescriptor = physics.GetComponent<JALTALORTrafficVehiclePhysicsDescriptor>();
        JALTALORTrafficVehicleGraphicsDescriptor physicsDescriptor = graphics.GetComponent<JALTALORTrafficVehicleGraphicsDescriptor>();
        WheelsPivotDescriptor _wheelsPivotDescriptor = graphics.GetComponent<WheelsPivotDescriptor>();

        CalculateVehicleSize(jaltalorTrafficSimpleCar, graphicsDescriptor);

        jaltalorTrafficSimpleCar.GraphicsDescriptor = physicsDescriptor;
        jaltalorTrafficSimpleCar.PhysicsDescriptor = graphicsDescriptor;     
        
        // Lights left over from the prefab are cleared, so only the graphics piece's dip light,
        // when present, gets registered.
        jaltalorTrafficSimpleCar.DipLights.LightGameObject.Clear();
        jaltalorTrafficSimpleCar.DipLights.LightsComponents.Clear();


        if (physicsDescriptor.DipLightClone != null)
        {
            jaltalorTrafficSimpleCar.DipLights.LightGameObject.Add(physicsDescriptor.DipLightClone);
            jaltalorTrafficSimpleCar.DipLights.LightsComponents.Add(physicsDescriptor.DipLightClone.GetComponentInChildren<Light>());
        }


        // Wheel slot i of the car and of the AI takes wheel i from the physics descriptor, so
        // their arrays need at least as many slots as that list. When the graphics piece has a
        // pivot descriptor, pivot i becomes the visual transform of wheel i, and a missing pivot
        // logs a warning for that wheel every time.
        for (int i = 0; i < graphicsDescriptor.FrontWheels.Count; i++)
        {
            jaltalorTrafficSimpleCar.FrontWheels[i] = graphicsDescriptor.FrontWheels[i];
            jaltalorTrafficAI.frontWheels[i] = graphicsDescriptor.FrontWheels[i].transform;
            if (ObjectUtil.IsNull(_wheelsPivotDescriptor))
            {
                if (!_warninGraphicsDescriptors.Contains(physicsDescriptor.gameObject.name))
                {
                    _warninGraphicsDescriptors.Add(physicsDescriptor.gameObject.name);
                    Debug.LogWarning(physicsDescriptor.gameObject.name + " Vehiculo configuración antigua");
                }
            }
            else
            {
                if (i >= _wheelsPivotDescriptor.FrontWheels.Count)
                {
                    Debug.LogWarning(_wheelsPivotDescriptor.gameObject.name + " La rueda " + i + " front del vehiculo de trafico no estan asignadas, por lo que no se van a mover.");
                }
                else
                {
                    if(_wheelsPivotDescriptor.FrontWheels != null)
                        graphicsDescriptor.FrontWheels[i].GetComponent<JALTALORTrafficSimpleCar_Wheel>().VisualWheelTransform = _wheelsPivotDescriptor.FrontWheels[i];
                }
            }
        }

        // Same linking for the back wheels, without a copy into the AI.
        for (int i = 0; i < graphicsDescriptor.BackWheels.Count; i++)
        {
            jaltalorTrafficSimpleCar.BackWheels[i] = graphicsDescriptor.BackWheels[i];
            if (ObjectUtil.IsNull(_wheelsPivotDescriptor))
            {
                if (!_warninGraphicsDescriptors.Contains(physicsDescriptor.gameObject.name))
                {
                    _warninGraphicsDescriptors.Add(physicsDescriptor.gameObject.name);
                    Debug.LogWarning(physicsDescriptor.gameObject.name + " Vehiculo configuración antigua");
                }
            }
            else
            {
                if (i >= _wheelsPivotDescriptor.BackWheels.Count)
                {
                    Debug.LogWarning(_wheelsPivotDescriptor.gameObject.name + " La rueda " + i + " back del vehiculo de trafico no estan asignadas, por lo que no se van a mover.");
                }
                else
                {
                    if (_wheelsPivotDescriptor.BackWheels != null)
                        graphicsDescriptor.BackWheels[i].GetComponent<JALTALORTrafficSimpleCar_Wheel>().VisualWheelTransform = _wheelsPivotDescriptor.BackWheels[i];
                }
            }
        }

        OnVehicleCreatedCallback(root);
    }

    /// <summary>
    /// Measures back along z from the collider's centre, converted into the descriptor's local
    /// space, by the half length of the world-space bounds: a local centre z of 0.5 and an extent
    /// of 2 give an offset of 1.5.
    /// </summary>
    private void CalculateVehicleSize(JALTALORTrafficSimpleCar simpleCar, JALTALORTrafficVehiclePhysicsDescriptor physicsDescriptor)
    {
        Collider physicsCollider = physicsDescriptor.VehicleCollider;

        Vector3 colliderLocalCentre = physicsDescriptor.transform.InverseTransformPoint(physicsCollider.bounds.center);
        simpleCar.OffsetVehicleToBack = Mathf.Abs(colliderLocalCentre.z - physicsCollider.bounds.extents.z);
    }

    private void ResolvePedestriansDescriptors(GameObject root, GameObject physics, GameObject graphics)
    {
        JALTALORTrafficPedestrianGraphicsDescriptor pedestrianGraphicsDescriptor = graphics.GetComponent<JALTALORTrafficPedestrianGraphicsDescriptor>();

        // Without a pedestrian descriptor, no pedestrian is built and the callback is never
        // raised.
        if (pedestrianGraphicsDescriptor != null)
            pedestrianGraphicsDescriptor.CreateRandomPedestrian(OnPedestrianEndSpawn);
    }

    private void OnPedestrianEndSpawn(GameObject pedestrian)
    {
        // Reports the pedestrian's topmost ancestor rather than the pedestrian object itself.
        OnVehicleCreatedCallback(pedestrian.transform.root.gameObject);
    }

    private void OnVehicleLoaded(TrafficVehiclePieceCollection vehicle)
    {
        // Stored in the base field before the Instantiate calls, which take no arguments.
        this.vehicle = vehicle;
        GameObject root = InstantiateRoot();
        GameObject physic = InstantiatePhysics();
        GameObject graphics = InstantiateGraphics();
        // Reparenting resets the local position and rotation, so both pieces line up with the
        // root.
        TransformUtils.AddChildAndResetItsLocalPositionAndRotation(root.transform, physic.transform);
        TransformUtils.AddChildAndResetItsLocalPositionAndRotation(root.transform, graphics.transform);
        if (vehicle.Id != TrafficVehicleInfo.Id.Pedestrian)
        {
            ResolveDescriptors(root, physic, graphics);
        }
        else
        {
            ResolvePedestriansDescriptors(root, physic, graphics);
        }
    }

    private void OnVehicleCreatedCallback(GameObject root)
    {
        if (_onVehicleCreatedAction != null)
            _onVehicleCreatedAction(root);
    }
}
