/*
 * Registers the vehicle's extra services in the Zenject container: lights, then the interior
 * manager, wipers and scene audio. Most of them come from prefabs in settings, but the interior
 * manager is built directly. The wiper implementation is picked from the product root and the
 * exercise's VEHICLE_TYPE parameter.
 */
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.Audio;
using TellaDor.Services.VR;
using UnityEngine;
using Zenject;

public class VehicleAdditionalComponentsInstaller : MonoInstaller
{
   [System.Serializable]
   public class Settings
   {
      public GameObject lightController;
      public GameObject audioService;
      public GameObject wiperManager;
      public GameObject sceneAudio;
   }

   public Settings settings;
   public GameObject physicsManager;

   [Inject] private IContextService _contextService;
   [Inject] private IConfiguration _configuration;

   public override void InstallBindings()
   {
      InstallLights();
      InstallInteriorManager();
      InstallWiperManager();
      InstallSceneAudio();
   }

   private void InstallSceneAudio()
   {
      // The same prefab and concrete type back this binding and the next, so the scene audio
      // service is registered under both interfaces.
      Container.Bind<ISceneAudioService>()
               .To<SceneAudioService>()
               .FromPrefab(settings.sceneAudio)
               .AsSingle();
      Container.Bind<ISceneService>()
               .To<SceneAudioService>()
               .FromPrefab(settings.sceneAudio)
               .AsSingle();
      // Factory taking a GameObject array and a GameObject and returning a bool, produced by
      // VehicleSoundsFactory.
      Container.BindIFactory<GameObject[], GameObject, bool>().FromFactory<VehicleSoundsFactory>();
   }

   private void InstallLights()
   {
      Container.Bind<IVehicleLightsController>()
               .To<VehicleLightsController>()
               .FromPrefab(settings.lightController)
               .AsSingle();
      // Registering the controller as IInitializable as well makes Zenject call its Initialize
      // once the container is built.
      Container.Bind<IInitializable>()
               .To<VehicleLightsController>()
               .FromPrefab(settings.lightController)
               .AsSingle();
   }

   private void InstallInteriorManager()
   {
      // There is no prefab here: Zenject constructs the manager and fills its [Inject] fields, and
      // binds it to every interface it implements, including IInitializable and IDisposable.
      Container.BindAllInterfaces<VehicleInteriorManager>().To<VehicleInteriorManager>().AsSingle();
   }

   private void InstallWiperManager()
   {
      string vehicleType = string.Empty;
      // If the key is absent, vehicleType matches neither of the names listed below.
      _contextService.OriginalExerciseParameteres.TryGetValue("VEHICLE_TYPE", out vehicleType);

      // ST and editor always get the animated wipers, and SC gets them unless the vehicle is one
      // of the two listed types. Every other case uses VehicleWiperManager, built from the same
      // prefab.
      if (_configuration.ProductModel.ProductRoot == "ST" ||
          _configuration.ProductModel.ProductRoot == "editor" ||
          (_configuration.ProductModel.ProductRoot == "SC" && !new[]
              {
                 "POLICE_FORD_INTERCEPTOR_SEDAN",
                 "POLICE_PICK_UP_F150_XLT"
              }.Contains(vehicleType)))
      {
         Container.BindAllInterfaces<VehicleWiperManagerAnimation>()
                  .To<VehicleWiperManagerAnimation>()
                  .FromPrefab(settings.wiperManager)
                  .AsSingle();
      }
      else
      {
         Container.BindAllInterfaces<VehicleWiperManager>()
                  .To<VehicleWiperManager>()
                  .FromPrefab(settings.wiperManager)
                  .AsSingle();
      }
   }
}
