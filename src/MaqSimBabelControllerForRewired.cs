/// <summary>
/// Adds more machinery controls to the machinery poll, written after the base class's writes:
/// sideshift, stabilizer, mode, light and bucket-lock buttons, a hand-accelerator axis and three
/// left-stick buttons. Each stabilizer button pair also drives a small-stick axis. The retarder,
/// gear-axis, automatic-mode and sequential-gear steps are emptied.
/// </summary>
public class MaqSimBabelControllerForRewired : MachinarySimBabelControllerForRewired
{
   public override void GetInputsFromHardware()
   {
      base.GetInputsFromHardware();
      
      SetButton("SideshiftMQLeft", BabelSignal.SideshiftLeft);
      SetButton("SideshiftMQRight", BabelSignal.SideshiftRight);

      SetButton("StabilizerLeftUp", BabelSignal.StabilizerLeftUp);
      SetButton("StabilizerLeftDown", BabelSignal.StabilizerLeftDown);

      SetButton("StabilizerRightUp", BabelSignal.StabilizerRightUp);
      SetButton("StabilizerRightDown", BabelSignal.StabilizerRightDown);
      
      SetButton("BackhoeMode", BabelSignal.BackhoeMode);
      SetButton("WorkLights", BabelSignal.WorkLights);
      SetButton("RabbitTurtleMode", BabelSignal.RabbitTurtleMode);
      SetButton("BucketLocked", BabelSignal.BucketLocked);
      // The RotaryLights signal drives the SnowplowRotaryLights button.
      SetButton("SnowplowRotaryLights", BabelSignal.RotaryLights);

      rewiredController.SetAxisValue("HandAccelerator", BabelInput.GetAxisValue(BabelSignal.HandAccelerator));
      
      SetSmallSticks();

      SetButton("LeftStickLeftButton", BabelSignal.LeftStickLeftButton);
      SetButton("LeftStickRightButton", BabelSignal.LeftStickRightButton);
      SetButton("LeftStickBackButton", BabelSignal.LeftStickBackButton);
   }

   void SetSmallSticks()
   {
      // The stabilizer signals that are already set as buttons are combined here, with down as the
      // negative side and up as the positive side.
      SetSmallStick("Left Small Stick X", BabelSignal.StabilizerLeftDown, BabelSignal.StabilizerLeftUp);
      SetSmallStick("Right Small Stick X", BabelSignal.StabilizerRightDown, BabelSignal.StabilizerRightUp);
   }

   void SetSmallStick(string axisName, BabelSignal negativeButton, BabelSignal positiveButton)
   {
      float smallStickValue = TransformTwoButtonsToOneAxis(negativeButton, positiveButton);
      rewiredController.SetAxisValue(axisName, smallStickValue);
   }

   /// <summary>
   /// These empty overrides replace the machinery retarder mapping and the other three steps, so
   /// none of them writes on this type.
   /// </summary>
   protected override void SetRetarder()
   {

   }

   protected override void RemapGearAxisToButtons()
   {

   }

   protected override void SetAutomaticMode()
   {

   }

   protected override void SetSecuencialGears()
   {

   }
}
