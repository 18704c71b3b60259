using Newtonsoft.Json;
using TrainingManager;
using TellaDor;
using TellaDor.Services;
using static FreeRoutesInstaller;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using System;
using System.Linq;
using TellaDor.Configuration;
using RouteCreator;
using MojoSharp.SmartObjects;

public partial class FreeRouteTMStep : BaseTrainingManagerStep
{

    #region VARIABLES
    [Inject] private FreeRouteRuntimeManager _frRuntimeManager;
    [Inject] private IGameObjectCreationService _goCreationService;
    [Inject] private DiContainer _container;
    [Inject] private FreeRouteSettings _settings;
    [Inject] private IConfiguration Configuration;

    private bool _startFreeRoutes = false;

    public bool startFreeRoutes { get => _startFreeRoutes; set => _startFreeRoutes = value; }
    #endregion VARIABLES

    #region INITIALIZING

    /// <summary>
    /// Stops every spawned route and clears both ready flags so a later start waits for a fresh
    /// spawn.
    /// </summary>
    public override void FinalizeInScene()
    {
        _frRuntimeManager._freeRoutes.Values.ToList().ForEach(route => route.stop());
        _frRuntimeManager.userVehicleReady = false;
        _frRuntimeManager.frEntityReady = false;
    }
    public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        CreateFreeRoutes(exerciseConfiguration);
    }

    private void CreateFreeRoutes(IExerciseConfiguration exerciseConfiguration)
    {
        InitRoutesInSimulationScene(exerciseConfiguration);
    }
    
    private RouteCreator.FreeRouteController _routeInSetStatus = null;

    /// <summary>
    /// Routes are injected and given nodes at once, but their characters spawn asynchronously, so
    /// readiness is set later in OnAssetSpawned.
    /// </summary>
    public void InitRoutesInSimulationScene(IExerciseConfiguration exerciseConfiguration)
    {
        _frRuntimeManager._freeRoutesList = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.FreeRoutes;
        foreach (RouteCreator.FreeRouteController fr in _frRuntimeManager._freeRoutesList)
        {
            //NOTE: see TrainingManager class to see from where are taken the values of the following methods

            fr.editionStatus = true; // we need data container initialization...
            _container.Inject(fr);
            // Must run after injection; node set-up below relies on it.
            fr.Initialize(); // FindObjectOfType() must be created after spawn
            fr.routeData.nodeSettingsSerializable.ForEach(nodeSettings => initializeFreeRouteNode(nodeSettings, fr));
            string assetName = fr.routeData.prefab;
            _goCreationService.GetEntity(assetName,
                loadedObject => // callback called on server @ load.
                {
                    _goCreationService.NetCreate(loadedObject,
                        spawned => // callback called on server & client else when networked object has spawned
                        {
                            OnAssetSpawned(spawned, fr);
                        });
                });
        }
    }

    /// <summary>
    /// Runs once per route when its networked asset has spawned, possibly on both server and
    /// client.
    /// </summary>
    private void OnAssetSpawned(GameObject spawned, RouteCreator.FreeRouteController fr)
    {
        spawned.gameObject.name = fr.routeData.prefab;
        spawned.transform.position = fr.routeData.nodes[0].nodePos;
        spawned.transform.position = Vector3.zero;
        // Prepares the spawned asset for simulation mode before it is wrapped as a route
        // character.
        CreatorTemplates.Instantiate(spawned, SimulatorModes.Mode.Simulation);
        fr._character = new FreeRouteCharacter(spawned.transform, _settings);
        // Colliders and scripts are attached here, so the character must exist before this call.
        setMojoUtils(fr);

        bool isLogsim = Configuration.ProductModel.ProductRoot.Equals("LOGSIM", System.StringComparison.InvariantCultureIgnoreCase);
        fr._character.gameObject.layer = fr._character.gameObject.layer = isLogsim? LayerMask.NameToLayer("T_UserVehicle"): LayerMask.NameToLayer("P_Traffic");
        // avoid visibility of the routes
        fr._isRouteSetFromSerialized = true; // this is just to avoid the visibility of the routes
        fr.editionStatus = false; // we need line drawing
        fr.setCharacterInitPosAndRot();
        fr.setCharacterVisible(false);
        fr._isRouteSetFromSerialized = false;
        // Keyed by route name, so two routes sharing a name take one slot and the count below
        // never reaches the list size.
        _frRuntimeManager._freeRoutes[fr.routeData.name] = fr;
        // Readiness is declared only when every listed route has spawned; settings are then stored
        // for all of them at once.
        if (_frRuntimeManager._freeRoutes.Count == _frRuntimeManager._freeRoutesList.Count)
        {
            _frRuntimeManager.frEntityReady = true;
            _frRuntimeManager.storeInitSettingsForAllRoutes();
        }
    }

    /// <summary>
    /// Adds a collider matching the character kind, then a SmartFreeRoute carrying the route
    /// scripts. Colliders are triggers only for LOGSIM.
    /// </summary>
    private void setMojoUtils(RouteCreator.FreeRouteController fr)
    {
        bool isLogsim = Configuration.ProductModel.ProductRoot.Equals("LOGSIM", System.StringComparison.InvariantCultureIgnoreCase);
        if (fr._character.isVehicle || fr._character.isLogsimVehicle)
        {
            // A vehicle that already has a BoxCollider keeps it; otherwise one is sized from its
            // renderer bounds.
            if (ObjectUtil.IsNull(fr._character.transform.GetComponent<BoxCollider>()))
            {
                Renderer charRenderer;
                if (ObjectUtil.IsNotNull(fr._character.gameObject.transform.GetComponentInChildren<JALTALORTrafficVehicleGraphicsDescriptor>())) {
                    charRenderer = fr._character.gameObject.transform.GetComponentInChildren<JALTALORTrafficVehicleGraphicsDescriptor>().ChasisRenderer;
                } else {
                    charRenderer = fr._character.gameObject.transform.GetComponentInChildren<MeshRenderer>();
                }
                BoxCollider boxCollider = fr._character.gameObject.AddComponent<BoxCollider>();
                // Bounds are world-space, so the centre is made relative to the character
                // position; size is twice the extents, e.g. extents (1,0.8,2.2) give size
                // (2,1.6,4.4).
                boxCollider.center = charRenderer.bounds.center - fr._character.transform.position;
                boxCollider.size = charRenderer.bounds.extents * 2;
                boxCollider.isTrigger = isLogsim;
            }
        }
        else if (fr._character.isPedestrian)
        {
            CapsuleCollider capsuleCollider = fr._character.gameObject.AddComponent<CapsuleCollider>();
            // Centred 1 unit up with height 1.5, the capsule spans 0.25 to 1.75 along Y (direction
            // 1).
            capsuleCollider.center = new Vector3(0, 1, 0);
            capsuleCollider.radius = 0.15f;//by default from unity, Humanoid is 0.5f
            capsuleCollider.height = 1.5f;
            capsuleCollider.direction = 1;
            capsuleCollider.isTrigger = isLogsim;
        }
        else if (fr._character.isBall)
        {
            TellaDor.Graphics.MaterialDescriptor materialDescriptor = fr._character.transform.GetComponentInChildren<TellaDor.Graphics.MaterialDescriptor>(true);
            if (ObjectUtil.IsNull(materialDescriptor))
            {
                Debug.LogError("Ball material descriptor cannot be null");
            }
            TellaDor.Graphics.MaterialCreator.SetProperties(materialDescriptor, TellaDor.SimulatorModes.Mode.Simulation);

            SphereCollider sphereCollider = fr._character.gameObject.AddComponent<SphereCollider>();
            // Centre height equals radius, so the sphere rests on the object's origin plane.
            sphereCollider.center = new Vector3(0, 0.106f, 0);
            sphereCollider.radius = 0.106f;
            sphereCollider.isTrigger = Configuration.ProductModel.ProductRoot.Equals("LOGSIM", System.StringComparison.InvariantCultureIgnoreCase);
        }

        // Not part of the chain above, so a bicycle also flagged as vehicle gets both colliders.
        if (fr._character.isBicycle)
        {
            CapsuleCollider capsuleCollider = fr._character.gameObject.AddComponent<CapsuleCollider>();
            capsuleCollider.center = new Vector3(0, 1, 0);
            capsuleCollider.radius = 0.15f;//by default from unity, Humanoid is 0.5f
            capsuleCollider.height = 1.5f;
            capsuleCollider.direction = 1;
            capsuleCollider.isTrigger = isLogsim;
        }

        SmartFreeRoute smartFR = fr._character.gameObject.AddComponent<SmartFreeRoute>();
        smartFR.ParentObject = fr._character.gameObject;

        if (smartFR != null)
        {
            _container.Inject(smartFR);
            LoadScripts(smartFR, fr.routeData.Scripts, fr);
            TmService.AddSmartObject(smartFR);

        }
        else
        {
            Debug.LogError("Instantiating a Training Manager Asset without any SmartObject component.");
        }
    }

    public void initializeFreeRouteNode(RouteCreator.FreeRouteNode.Settings settings, RouteCreator.FreeRouteController fr)
    {
        Vector3 pos = settings.nodePos;
        int id = settings.id;
        int belongingRouteId = settings.belongingRouteId;

        FreeRouteNode freeRouteNode = _nodeFactory.Create(pos, id, belongingRouteId);
        freeRouteNode.transform.position = pos;
        freeRouteNode.name = $"tmFreeRouteNode_{settings.id}_fromRoute_{settings.belongingRouteId}";
        freeRouteNode.settings = settings;
        fr.routeData.nodes.Add(freeRouteNode);
        freeRouteNode.gameObject.SetActive(false);
    }

    public override void Update()
    {
    }

    /// <summary>
    /// Same as the base loop, but the error names the route instead of the parent object; the
    /// argument must be a FreeRouteController, not null.
    /// </summary>
    protected override void LoadScripts(SmartObject smartGo, List<TMScript> scripts, object optionalArgInOverride) {

        if (optionalArgInOverride.GetType() == typeof(FreeRouteController)) {

            RouteCreator.FreeRouteController freeRoute = (RouteCreator.FreeRouteController)optionalArgInOverride;

            foreach (var script in scripts) {
                try {
                    smartGo.AddMethod(script.MethodName, GetCompiledCode(script));
                } catch (Sprache.ParseException e) {
                    string errorMessage = "TM exercise parsing error in script ";
                    string subMessage = smartGo.ParentObject == null ? script.FileName : script.MethodName + " of " + freeRoute.routeData.name + ".\nScript file name: " + script.FileName;
                    Debug.LogError(errorMessage + subMessage);
                }
            }
        } else {
            Debug.LogError("Object is not of type FreeRouteController");
        }
    }

    #endregion INITIALIZING

}
