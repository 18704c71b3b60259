/*
 * Copies the truck cockpit's hardware signals from BabelInput into the rewired controller each
 * time GetInputsFromHardware is called. Buttons and the throttle, brake and clutch axes are copied
 * first. Retarder, gear lever, automatic mode, ScaleWheelValue and SetSecuencialGears then run in
 * that order, most of them through methods a subclass can override. The gear lever is one axis
 * turned into eight buttons.
 */
using UnityEngine;

/// <summary>
/// The truck cockpit: switches, lights, pedals, key, retarder, gear lever and automatic mode.
/// </summary>
public class SimesTruckBabelControllerForRewired : AbstractBabelControllerForRewiredBase
{
   /// <summary>
   /// The gear lever's positions along its 0..1 axis.
   /// </summary>
   static readonly string[] GearButtons = { "GearN", "Gear1", "Gear2", "Gear3", "Gear4", "Gear5", "Gear6", "GearR" };

   public override void GetInputsFromHardware()
   {
      SetButton("LeftBlinker", BabelSignal.LeftBlinker);
      SetButton("RightBlinker", BabelSignal.RightBlinker);
      SetButton("Warning", BabelSignal.Warning);
      SetButton("DPadDown", BabelSignal.DPadDown);
      SetButton("DPadUp", BabelSignal.DPadUp);
      SetButton("DPadRight", BabelSignal.DPadRight);
      SetButton("DPadLeft", BabelSignal.DPadLeft);
      SetButton("DPadCenter", BabelSignal.DPadCenter);
      SetButton("Claxon", BabelSignal.Claxon);
      SetButton("PositionLights", BabelSignal.PositionLights);
      SetButton("BeamLights", BabelSignal.BeamLights);
      SetButton("FullBeamLights", BabelSignal.FullBeamLights);
      SetButton("FrontFogLights", BabelSignal.FrontFogLights);
      SetButton("BackFogLights", BabelSignal.BackFogLights);
      SetButton("Wiper1", BabelSignal.Wiper);
      SetButton("Key1", BabelSignal.Key1);
      SetButton("Key2", BabelSignal.Key2);
      SetButton("HandBrake", BabelSignal.HandBrake);
      SetButton("Belt", BabelSignal.Belt);
      // Axis values are passed through unchanged.
      rewiredController.SetAxisValue("Throttle", BabelInput.GetAxisValue(BabelSignal.Throttle));
      rewiredController.SetAxisValue("Brake", BabelInput.GetAxisValue(BabelSignal.Brake));
      rewiredController.SetAxisValue("Clutch", BabelInput.GetAxisValue(BabelSignal.Clutch));

      SetRetarder();
      RemapGearAxisToButtons();
      SetAutomaticMode();
      ScaleWheelValue();
      SetSecuencialGears();
   }

   protected virtual void SetRetarder()
   {
      SetButton("Retarder0", BabelSignal.Retarder0);
      SetButton("Retarder1", BabelSignal.Retarder1);
      SetButton("Retarder2", BabelSignal.Retarder2);
      SetButton("Retarder3", BabelSignal.Retarder3);
   }

   /// <summary>
   /// Only the button of the lever's nearest position is pressed.
   /// </summary>
   protected virtual void RemapGearAxisToButtons()
   {
      // The axis is scaled to the 0..7 index range of GearButtons and rounded. Example: 0.3 gives
      // 2.1, so Gear2; 1 gives 7, so GearR.
      int position = Mathf.RoundToInt(BabelInput.GetAxisValue(BabelSignal.Gear) * (GearButtons.Length - 1));
      // Every button is set on each call, so the previous gear's button is released. An axis far
      // enough outside 0..1 to round below 0 or above 7 presses no gear.
      for (int i = 0; i < GearButtons.Length; i++)
      {
         rewiredController.SetButtonValue(GearButtons[i], i == position);
      }
   }

   protected virtual void SetAutomaticMode()
   {
      SetButton("AutomaticMode", BabelSignal.AutomaticMode);
   }
}
