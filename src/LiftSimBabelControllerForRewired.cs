/*
 * Copies Babel hardware signals onto the Rewired custom controller tagged BabelLift on every poll,
 * renaming several signals to different buttons and axes. Digital signals become buttons and
 * analogue ones become axes. A few outputs are derived: TurtleMode inverts RabbitMode, and Escape
 * needs DPadUp and DPadDown held at once. Each fork axis merges the plain and the retractable fork
 * signal for one motion. After that, the base class's wheel step and this class's sequential-gear
 * mapping run.
 */
using UnityEngine;
public class LiftSimBabelControllerForRewired : AbstractBabelControllerForRewiredBase 
{
   public override void GetInputsFromHardware()
   {
      this.rewiredController.SetButtonValue("LeftBlinker", BabelInput.GetButtonValue(BabelSignal.LeftBlinker));
      this.rewiredController.SetButtonValue("RightBlinker", BabelInput.GetButtonValue(BabelSignal.RightBlinker));
      this.rewiredController.SetButtonValue("DPadDown", BabelInput.GetButtonValue(BabelSignal.DPadDown));
      this.rewiredController.SetButtonValue("DPadUp", BabelInput.GetButtonValue(BabelSignal.DPadUp));
      this.rewiredController.SetButtonValue("DPadRight", BabelInput.GetButtonValue(BabelSignal.DPadRight));
      this.rewiredController.SetButtonValue("DPadLeft", BabelInput.GetButtonValue(BabelSignal.DPadLeft));
      this.rewiredController.SetButtonValue("DPadCenter", BabelInput.GetButtonValue(BabelSignal.DPadCenter));
      this.rewiredController.SetButtonValue("Claxon", BabelInput.GetButtonValue(BabelSignal.Claxon));
      this.rewiredController.SetButtonValue("PositionLights", BabelInput.GetButtonValue(BabelSignal.PositionLights));
      this.rewiredController.SetButtonValue("BeamLights", BabelInput.GetButtonValue(BabelSignal.BeamLights));
      // The FullBeamLights button carries the LiftLights signal.
      this.rewiredController.SetButtonValue("FullBeamLights", BabelInput.GetButtonValue(BabelSignal.LiftLights));
      this.rewiredController.SetButtonValue("Belt", BabelInput.GetButtonValue(BabelSignal.Belt));

      bool turtleModeValue = !BabelInput.GetButtonValue(BabelSignal.RabbitMode);
      float throttleValue = BabelInput.GetAxisValue(BabelSignal.Throttle);

      this.rewiredController.SetButtonValue("TurtleMode", turtleModeValue);
      this.rewiredController.SetAxisValue("Throttle", throttleValue);

      this.rewiredController.SetAxisValue("Brake", BabelInput.GetAxisValue(BabelSignal.Brake));
      this.rewiredController.SetButtonValue("Escape", BabelInput.GetButtonValue(BabelSignal.DPadUp) && BabelInput.GetButtonValue(BabelSignal.DPadDown));
      this.rewiredController.SetButtonValue("Key1", BabelInput.GetButtonValue(BabelSignal.Key1));
      // Key2 follows the Ignition signal.
      this.rewiredController.SetButtonValue("Key2", BabelInput.GetButtonValue(BabelSignal.Ignition));

      // The Clutch axis carries the LowGas axis signal.
      this.rewiredController.SetAxisValue("Clutch", BabelInput.GetAxisValue(BabelSignal.LowGas));


      rewiredController.SetButtonValue("WaBrake", BabelInput.GetButtonValue(BabelSignal.WaBrake));

      rewiredController.SetButtonValue("RotaryLights", BabelInput.GetButtonValue(BabelSignal.RotaryLights));

      // AccesorieControl1 is read here as a button and again in SetForkInputs as the forward-shift
      // axis.
      rewiredController.SetButtonValue("AccesorieControl1", BabelInput.GetButtonValue(BabelSignal.AccesorieControl1));

      SetForkInputs();

      ScaleWheelValue();

      SetSecuencialGears();
   }


   void SetForkInputs()
   {
      float forkLift = 0f;
      float retractForkLift = 0f;

      forkLift = BabelInput.GetAxisValue(BabelSignal.ForkLift);
      retractForkLift = BabelInput.GetAxisValue(BabelSignal.RetractableForkLift);
      // GetMax scales both values itself, so the raw signals are passed in.
      rewiredController.SetAxisValue("Lift", GetMax(forkLift, retractForkLift));

      forkLift = BabelInput.GetAxisValue(BabelSignal.ForkTilt);
      retractForkLift = BabelInput.GetAxisValue(BabelSignal.RetractableForkTilt);
      rewiredController.SetAxisValue("Tilt", GetMax(forkLift, retractForkLift));

      forkLift = BabelInput.GetAxisValue(BabelSignal.ForkSideShift);
      retractForkLift = BabelInput.GetAxisValue(BabelSignal.RetractableForkSideShift);
      rewiredController.SetAxisValue("SideShift", GetMax(forkLift, retractForkLift));

      forkLift = BabelInput.GetAxisValue(BabelSignal.AccesorieControl1);
      retractForkLift = BabelInput.GetAxisValue(BabelSignal.RetractableForkForwardShift);
      rewiredController.SetAxisValue("ForwardShift", GetMax(forkLift, retractForkLift));
   }

   float GetMax(float alift, float dlift)
   {
      float analogLift = ScaleVal(alift);
      float digitalLift = ScaleVal(dlift);
      // Keeps the scaled value with the larger magnitude, and a tie goes to the second argument.
      // Example: scaled values 0.3 and -0.8 give -0.8.
      return (Mathf.Abs(analogLift) > Mathf.Abs(digitalLift)) ? analogLift : digitalLift;
   }

   protected override void SetSecuencialGears()
   {
      var gearDValue = BabelInput.GetButtonValue(BabelSignal.Gear_D1);
      var gearRValue = BabelInput.GetButtonValue(BabelSignal.Gear_R1);

      this.rewiredController.SetButtonValue("AutomaticModeUp", gearDValue);
      this.rewiredController.SetButtonValue("AutomaticModeDown", gearRValue);
      // GearN is pressed only while neither D1 nor R1 is active. If both are active, up and down
      // are pressed together and GearN is released.
      this.rewiredController.SetButtonValue("GearN", !gearDValue && !gearRValue);
   }

   public override string GetControllerName()
   {
      // Logs on every call, including the controller lookup in Initialize.
      Debug.Log("Getting BabelLift controller name");
      return "BabelLift";
   }

   float ScaleVal(float val)
   {
      return MathUtils.Scale(val, 0, 1f, -1, 1);
   }
}
