/*
 * Drives one vehicle light function, switching its Light components and a shader float on the
 * given skinned mesh renderers together. The on/off state comes from getMethod, gated by
 * isEnabled, and is cached in CurrentStatus. DoSetMethod refreshes that cache and calls setMethod
 * with the light's id when the source changes. Blink and Burst toggle the outputs directly for
 * flashing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using Object = UnityEngine.Object;

public class VehicleLight
{
   public class ShaderKeys
   {
      public const string Position = "_Position";
      public const string DippedBeam = "_Dips";
      public const string FullBeam = "_Beams";
      public const string FrontFog = "_FFog";
      public const string RearFog = "_BFog";
      public const string LeftBlinker = "_LBlinker";
      public const string RightBlinker = "_RBlinker";
      public const string Brake = "_Brakes";
      public const string RearGear = "_BackGear";
      public const string Emergency = "_Emergency";
      public const string Rotative = "_R";
      public const string FrontWork = "_B";
      public const string BackWork = "_G";
   }

   /// <summary>
   /// Holds one of the ShaderKeys names; SetShader writes 1 or 0 to it.
   /// </summary>
   private string keyForShader = "";

   public VehicleLightsController.LightID action;
   public Func<bool> getMethod;
   public Action<VehicleLightsController.LightID> setMethod;

   private List<Light> allLights = new List<Light>();

   private List<SkinnedMeshRenderer> renderers = new List<SkinnedMeshRenderer>();

   /// <summary>
   /// True while a flash is showing; it also blocks full-beam changes in DoSetMethod.
   /// </summary>
   private bool burstStatus = false;

   private bool isEnabled = true;
   /// <summary>
   /// Makes the first Burst call do nothing.
   /// </summary>
   private bool firstRun = true;
   private MaterialPropertyBlock _block;

   public VehicleLight(
      VehicleLightsController.LightID action,
      string keyForShader,
      List<SkinnedMeshRenderer> renderers,
      Func<bool> getMethod,
      Action<VehicleLightsController.LightID> setMethod,
      List<Light> lights)
   {
      this.keyForShader = keyForShader;
      this.action = action;
      this.setMethod = setMethod;
      this.getMethod = getMethod;
      this.allLights = lights;
      
      this.renderers = renderers;
      isEnabled = true;
      _block = new MaterialPropertyBlock();
      InitLights();
   }

   public void InitLights()
   {
      SetCurrentStatus();
      SetLights();
      SetShader();
   }

   public bool CurrentStatus { get; private set; }

   private void SetCurrentStatus()
   {
      // While the light is disabled, the computed status is off whatever getMethod returns.
      CurrentStatus = isEnabled && getMethod();
   }

   public void SetLights()
   {
      SetLights(CurrentStatus);
   }

   private void SetLights(bool status)
   {
      foreach (Light vehicleLight in allLights)
      {
         vehicleLight.enabled = status;
      }
   }

   public void SetShader()
   {
      SetShader(CurrentStatus);
   }

   private void SetShader(bool status)
   {
      foreach (SkinnedMeshRenderer meshRenderer in renderers)
      {
         // Reading the block first keeps the other properties already set on the renderer, so only
         // this key changes.
         meshRenderer.GetPropertyBlock(_block);
         _block.SetFloat(keyForShader, status ? 1 : 0);
         meshRenderer.SetPropertyBlock(_block);
      }
   }

   public void DoSetMethod(bool force = false)
   {
      // Skips the update when the cached status already matches the source, unless forced.
      // SetEnable forces it so that enabling or disabling takes effect even when getMethod has not
      // changed.
      if (CurrentStatus == getMethod() && force == false)
      {
         return;
      }

      if (action == VehicleLightsController.LightID.FullBeam && burstStatus)
      {
         //Se está ejecutando el destello, y tenemos que poner los largos, no lo hacemos
         return;
      }

      SetCurrentStatus();
      setMethod(action);
   }

   /// <summary>
   /// Never ends on its own: it starts lit, flips every blinkTime seconds and runs until the caller
   /// stops it, leaving CurrentStatus untouched.
   /// </summary>
   public IEnumerator<float> Blink(float blinkTime)
   {
      bool currentState = true;
      while (true)
      {
         SetShader(currentState);
         SetLights(currentState);
         currentState = !currentState;
         yield return CoroutineUtils.WaitForSeconds(blinkTime);
      }
   }

   //Encendido de luces de destello
   public void Burst()
   {
      if (firstRun)
      {
         firstRun = false;
         return;
      }

      // Each call after the first flips the flash and records it in CurrentStatus, so a later
      // DoSetMethod compares against the flash state.
      burstStatus = !burstStatus;
      CurrentStatus = burstStatus;
      SetShader(burstStatus);
      SetLights(burstStatus);
   }

   public void SetEnable(bool isEnabled)
   {
      this.isEnabled = isEnabled;
      DoSetMethod(true);
   }
}
