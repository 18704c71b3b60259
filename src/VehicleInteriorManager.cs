/*
 * Poses a vehicle's interior items, the descriptor's rearviews transforms, to suit the camera
 * view, using preset assets loaded from a bundle. Setup waits on two separate services: the bundle
 * service, which loads the presets, and the vehicle service, which supplies the interior
 * transforms. Whichever finishes last calls TryToFinishInitialization, which applies the DRIVING
 * preset and subscribes to camera pivot changes. Each later pivot change maps the pivot type to a
 * camera state and applies the matching preset again. Dispose unsubscribes and drops the presets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.VR;
using TellaDor.SimulatorModes;
using Tools;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using AWSCamera = TellaDor.Services.AWSCamera;
using Logger = TellaDor.Tools.Logger;
using Object = UnityEngine.Object;

public class VehicleInteriorManager : IVehicleInteriorManager, IInitializable, IDisposable
{
   [Inject] private IVehicleService vehicleService;
   [Inject] private IAWSCameraService cameraService;
   [Inject] private IGlobalVRService globalVrService;
   [Inject] private IBundleService bundleService;
   [Inject] private ISimulatorModes simMode;

   private static string InteriorBundleName = "vehicles/uservehicles/uservehicles_common";

   private List<VehicleInteriorPreset> presets = new List<VehicleInteriorPreset>();
   private List<Transform> vehicleInterior;

   /// <summary>
   /// Starts true so that readiness waits for the vehicle until OnVehicleIsReady shows there is no
   /// interior.
   /// </summary>
   private bool _hasInterior = true;
   private bool _presetsLoaded;

   [Inject]
   public void Initialize()
   {
      // A service that is already ready gets its handler called at once with null; otherwise the
      // handler waits for the event.
      if (bundleService.IsServiceReady)
      {
         OnBundleReady(null);
      }
      else
      {
         bundleService.OnServiceReady += OnBundleReady;
      }

      if (vehicleService.IsServiceReady)
      {
         OnVehicleIsReady(null);
      }
      else
      {
         vehicleService.OnServiceReady += OnVehicleIsReady;
      }
   }

   private void OnBundleReady(IService service)
   {
      // A null service means the call came straight from Initialize, where no subscription was
      // made.
      if (ObjectUtil.IsNotNull(service))
      {
         bundleService.OnServiceReady -= OnBundleReady;
      }

      //Load interiors
      bundleService.LoadAllAssetsFromBundle(InteriorBundleName, OnBundleLoaded);
   }

   private void OnVehicleIsReady(IService service)
   {
      if (ObjectUtil.IsNotNull(service))
      {
         vehicleService.OnServiceReady -= OnVehicleIsReady;
      }

      InteriorDescriptor interiorDescriptor = vehicleService.MainVehicle.GetComponentInVehicle<InteriorDescriptor>();
      // Without an interior this path never finishes initialization; the bundle path does it
      // instead, since IsReady then skips the interior check.
      _hasInterior = interiorDescriptor != null && interiorDescriptor.rearviews != null;
      if (_hasInterior)
      {
         vehicleInterior = interiorDescriptor.rearviews;
         TryToFinishInitialization();
      }
   }

   private void OnBundleLoaded(Object[] objects)
   {
      LoadPresets(objects);
      _presetsLoaded = true;
      TryToFinishInitialization();
   }

   private void TryToFinishInitialization()
   {
      if (IsReady())
      {
         SetInterior(TCameraState.DRIVING);
         // Removing the handler before adding it keeps a single subscription even when this runs
         // from both ready paths.
         cameraService.OnCameraPivotChanged -= HandleOnCameraPivotChanged;
         cameraService.OnCameraPivotChanged += HandleOnCameraPivotChanged;
      }
   }

   private void HandleOnCameraPivotChanged(ILogicCamera camera, AWSCamera.Pivot pivot, AWSCamera.PIVOT_TYPE type)
   {
      TCameraState newState = AWSCamera.PivotTypeExtensions.Convert(type);
      SetInterior(newState);
   }

   public void Dispose()
   {
      cameraService.OnCameraPivotChanged -= HandleOnCameraPivotChanged;
      presets.Clear();
      // With presets null, IsReady returns false from here on.
      presets = null;
   }

   private void LoadPresets(Object[] objects)
   {
      foreach (Object obj in objects)
      {
         if (obj is VehicleInteriorPreset)
         {
            presets.Add(obj as VehicleInteriorPreset);
         }
      }
   }

   private void SetInterior(TCameraState cameraState)
   {
      if (globalVrService.IsVR())
      {
         return;
      }

      TCameraState camState = cameraState;
      // Vehicle id 10 in instructor mode, or any vehicle in training manager mode, uses the
      // EXTERNAL preset whatever the pivot is.
      if ((vehicleService.MainVehicle.Id == 10 &&
           simMode.IsInstructorMode()) ||
          simMode.IsTrainingManagerMode())
      {
         camState = TCameraState.EXTERNAL;
      }

      // The first preset matching both camera state and vehicle id wins, and any later duplicates
      // are ignored.
      VehicleInteriorPreset preset = presets.FirstOrDefault(p =>
                                                               p.cameraState == camState &&
                                                               p.id == vehicleService.MainVehicle.Id);
      // No preset for this vehicle and view, or no interior items, leaves the items where they are.
      if (ObjectUtil.IsNull(preset) || ObjectUtil.IsNull(vehicleInterior))
      {
         return;
      }

      foreach (VehicleInteriorPreset.InteriorData interiorData in preset.itemsStatus)
      {
         // Names are compared case-insensitively. Preset items with no matching transform are
         // skipped, and transforms not named in the preset stay untouched.
         Transform match = vehicleInterior.FirstOrDefault(t =>
                                                             t.name.ToLowerInvariant() ==
                                                             interiorData.ToPrefabName().ToLowerInvariant());
         if (ObjectUtil.IsNotNull(match))
         {
            match.localPosition = interiorData.localPosition;
            match.localEulerAngles = interiorData.localRotation;
            match.localScale = interiorData.localScale;
         }
      }
   }

   private bool IsReady()
   {
      // Readiness waits on the preset bundle having loaded and, for vehicles with an interior, on
      // vehicleInterior being set.
      return _presetsLoaded && ObjectUtil.IsNotNull(presets) &&
             (!_hasInterior || ObjectUtil.IsNotNull(vehicleInterior));
   }
}
