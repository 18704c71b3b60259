/*
 * Copies Babel hardware signals onto the Rewired custom controller tagged BabelLogSim on every
 * poll. Several outputs combine signals: Claxon and Handbrake are pressed when either of their
 * sources is, one WorkLights signal drives both the front and the back lights, and DeadMan comes
 * from a pedal threshold. Each fork axis compares an analogue lever with a right-joystick input
 * and keeps the larger deflection, with some signs flipped. The wheel axis and two three-way gear
 * selectors follow.
 */
using UnityEngine;
public class LogSimFFBabelControllerForRewired : AbstractBabelControllerForRewiredBase
{
   public override void GetInputsFromHardware()
   {
      this.rewiredController.SetButtonValue("LeftBlinker", BabelInput.GetButtonValue(BabelSignal.LeftBlinker));
      this.rewiredController.SetButtonValue("RightBlinker", BabelInput.GetButtonValue(BabelSignal.RightBlinker));
      this.rewiredController.SetButtonValue("Warning", BabelInput.GetButtonValue(BabelSignal.Warning));
      this.rewiredController.SetButtonValue("DPadDown", BabelInput.GetButtonValue(BabelSignal.DPadDown));
      this.rewiredController.SetButtonValue("DPadUp", BabelInput.GetButtonValue(BabelSignal.DPadUp));
      this.rewiredController.SetButtonValue("DPadRight", BabelInput.GetButtonValue(BabelSignal.DPadRight));
      this.rewiredController.SetButtonValue("DPadLeft", BabelInput.GetButtonValue(BabelSignal.DPadLeft));
      this.rewiredController.SetButtonValue("DPadCenter", BabelInput.GetButtonValue(BabelSignal.DPadCenter));
      // Either the claxon button or the right joystick's central button presses Claxon.
      this.rewiredController.SetButtonValue("Claxon", BabelInput.GetButtonValue(BabelSignal.Claxon) || BabelInput.GetButtonValue(BabelSignal.JoystcikRightCentralButton));
      this.rewiredController.SetButtonValue("FrontWorkLights", BabelInput.GetButtonValue(BabelSignal.WorkLights));
      this.rewiredController.SetButtonValue("BackWorkLights", BabelInput.GetButtonValue(BabelSignal.WorkLights));
      this.rewiredController.SetButtonValue("Belt", BabelInput.GetButtonValue(BabelSignal.Belt));

      this.rewiredController.SetButtonValue("TurtleMode", !BabelInput.GetButtonValue(BabelSignal.RabbitMode));
      this.rewiredController.SetAxisValue("Throttle", BabelInput.GetAxisValue(BabelSignal.Throttle));

      this.rewiredController.SetAxisValue("Brake", BabelInput.GetAxisValue(BabelSignal.Brake));
      // Escape is pressed only while DPadUp and DPadDown are both held.
      this.rewiredController.SetButtonValue("Escape", BabelInput.GetButtonValue(BabelSignal.DPadUp) && BabelInput.GetButtonValue(BabelSignal.DPadDown));
      this.rewiredController.SetButtonValue("Key1", BabelInput.GetButtonValue(BabelSignal.Key1));
      this.rewiredController.SetButtonValue("Key2", BabelInput.GetButtonValue(BabelSignal.Key2));

      this.rewiredController.SetAxisValue("InchingPedal", BabelInput.GetAxisValue(BabelSignal.InchingPedal));

      this.rewiredController.SetButtonValue("Handbrake", BabelInput.GetButtonValue(BabelSignal.WaBrake) || BabelInput.GetButtonValue(BabelSignal.HandBrake));

      // DeadMan is pressed while the pedal reads 0.5 or less. At 0.6 it is released, because the
      // comparison is strict.
      this.rewiredController.SetButtonValue("DeadMan", !(BabelInput.GetAxisValue(BabelSignal.DeadManPedal) > 0.5f));
      
      this.rewiredController.SetButtonValue("WheelMode180", BabelInput.GetButtonValue(BabelSignal.WheelMode180));
      
      this.rewiredController.SetButtonValue("RotaryLights", BabelInput.GetButtonValue(BabelSignal.RotaryLights));
      
      // EmergencyStop follows the Seta signal.
      this.rewiredController.SetButtonValue("EmergencyStop", BabelInput.GetButtonValue(BabelSignal.Seta));

      SetForkInputs();

      ScaleWheelValue();

      SetSecuencialGears();
   }

   void SetForkInputs()
   {
      float analogForkLift = 0f;
      float digitalJoystickCurl = 0f;

      analogForkLift = ScaleVal(BabelInput.GetAxisValue(BabelSignal.ForkLift));
      // Both inputs are scaled first, and the stick value is negated before the comparison.
      digitalJoystickCurl =   -1f * ScaleVal(BabelInput.GetAxisValue(BabelSignal.RightStickY));
      // The input with the larger magnitude wins, and a tie goes to the stick. Example: lever 0.2
      // and stick -0.9 give -0.9.
      this.rewiredController.SetAxisValue("Lift", (Mathf.Abs(analogForkLift) > Mathf.Abs(digitalJoystickCurl)) ? analogForkLift : digitalJoystickCurl);

      // Tilt negates the lever rather than the stick, and side shift negates both.
      analogForkLift =   -1f * ScaleVal(BabelInput.GetAxisValue(BabelSignal.ForkTilt));
      digitalJoystickCurl = ScaleVal(BabelInput.GetAxisValue(BabelSignal.JoystcikRight_RollL));
      this.rewiredController.SetAxisValue("Tilt", (Mathf.Abs(analogForkLift) > Mathf.Abs(digitalJoystickCurl)) ? analogForkLift : digitalJoystickCurl);

      analogForkLift =   -1f * ScaleVal(BabelInput.GetAxisValue(BabelSignal.ForkSideShift));
      digitalJoystickCurl =   -1f * ScaleVal(BabelInput.GetAxisValue(BabelSignal.JoystcikRight_RollF));
      this.rewiredController.SetAxisValue("SideShift", (Mathf.Abs(analogForkLift) > Mathf.Abs(digitalJoystickCurl)) ? analogForkLift : digitalJoystickCurl);

      // ForwardShift has no lever input and takes the scaled stick X directly.
      rewiredController.SetAxisValue("ForwardShift", ScaleVal(BabelInput.GetAxisValue(BabelSignal.RightStickX)));
   }

   float GetMax(float alift, float dlift)
   {
      float analogLift = ScaleVal(alift);
      float digitalLift = ScaleVal(dlift);
      return (Mathf.Abs(analogLift) > Mathf.Abs(digitalLift)) ? analogLift : digitalLift;
   }

   protected override void SetSecuencialGears()
   {
      var gearDValue = BabelInput.GetButtonValue(BabelSignal.Gear_D1);
      var gearRValue = BabelInput.GetButtonValue(BabelSignal.Gear_R1);
      var gearPLL1Value = BabelInput.GetButtonValue(BabelSignal.Gear_D2);
      var gearPLL2Value = BabelInput.GetButtonValue(BabelSignal.Gear_R2);

      this.rewiredController.SetButtonValue("Drive", gearDValue);
      this.rewiredController.SetButtonValue("Reverse", gearRValue);
      // Neutral, and GearboxModeN below, are pressed only when neither switch of their pair is
      // active. If both switches are active, both directional outputs are pressed and the neutral
      // one is released.
      this.rewiredController.SetButtonValue("Neutral", !gearDValue && !gearRValue);

      this.rewiredController.SetButtonValue("GearboxModeF", gearPLL1Value);
      this.rewiredController.SetButtonValue("GearboxModeR", gearPLL2Value);
      this.rewiredController.SetButtonValue("GearboxModeN", !gearPLL1Value && !gearPLL2Value);
   }

   override protected void ScaleWheelValue()
   {
      // Replaces the base wheel step: the Wheel axis is written as the scaled Wheel signal.
      var wheelValue = BabelInput.GetAxisValue(BabelSignal.Wheel);
      wheelValue = MathUtils.Scale(wheelValue, 0, 1f, -1, 1);
      rewiredController.SetAxisValue("Wheel", wheelValue);
   }

   public override string GetControllerName()
   {
      // Logs on every call.
      Debug.Log("Getting BabelLogSim controller name");
      return "BabelLogSim";
   }

   float ScaleVal(float val)
   {
      return MathUtils.Scale(val, 0, 1f, -1, 1);
   }
}
