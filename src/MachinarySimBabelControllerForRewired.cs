/*
 * Extends the truck controller's poll for machinery. After the base writes, it maps the forward
 * and reverse gear switches to three gear buttons and to Drive, merges three horn signals, and
 * sets four stick axes through SetAxis with the arguments 0, 1, -1, 1. It also scales the two
 * track axes and turns two bucket buttons into a single Dump axis. Retarder, gear-axis,
 * automatic-mode and sequential-gear steps are overridden, the last three with empty bodies.
 */
using UnityEngine;

public class MachinarySimBabelControllerForRewired : SimesTruckBabelControllerForRewired
{
   public override void GetInputsFromHardware()
   {
      base.GetInputsFromHardware();
   
      this.rewiredController.SetButtonValue("Gear2", BabelInput.GetButtonValue(BabelSignal.ReverseGear));
      // Gear3 is the middle position and is pressed only when neither the reverse nor the forward
      // switch is on.
      this.rewiredController.SetButtonValue("Gear3", !BabelInput.GetButtonValue(BabelSignal.ReverseGear) && !BabelInput.GetButtonValue(BabelSignal.ForwardGear));
      this.rewiredController.SetButtonValue("Gear4", BabelInput.GetButtonValue(BabelSignal.ForwardGear));
      // Any of the three horn signals presses Claxon.
      this.rewiredController.SetButtonValue("Claxon", BabelInput.GetButtonValue(BabelSignal.Claxon1) || BabelInput.GetButtonValue(BabelSignal.Claxon2) || BabelInput.GetButtonValue(BabelSignal.Claxon3));
      this.rewiredController.SetButtonValue("Drive", BabelInput.GetButtonValue(BabelSignal.ForwardGear));
      this.rewiredController.SetButtonValue("Wiper2", BabelInput.GetButtonValue(BabelSignal.Wiper));
      
      SetAxis("Left Stick X", BabelSignal.LeftStickX, 0, 1, -1, 1);
      SetAxis("Left Stick Y", BabelSignal.LeftStickY, 0, 1, -1, 1);
      SetAxis("Right Stick X", BabelSignal.RightStickX, 0, 1, -1, 1);
      SetAxis("Right Stick Y", BabelSignal.RightStickY, 0, 1, -1, 1);

      ScaleAxis();

      SetButtonBucketBehaviour();
   }

   void ScaleAxis()
   {
      var tracksLeftValue = BabelInput.GetAxisValue(BabelSignal.LeftTrack);
      tracksLeftValue = MathUtils.Scale(tracksLeftValue, 0, 1f, -1, 1);
      rewiredController.SetAxisValue("TracksLeft", tracksLeftValue);
      var tracksRightValue = BabelInput.GetAxisValue(BabelSignal.RightTrack);
      tracksRightValue = MathUtils.Scale(tracksRightValue, 0, 1f, -1, 1);
      rewiredController.SetAxisValue("TracksRight", tracksRightValue);
   }

   void SetButtonBucketBehaviour()
   {
      // BucketUp wins when both buttons are held, giving Dump 1. BucketDown alone gives -1, and
      // neither gives 0.
      if (BabelInput.GetButtonValue(BabelSignal.BucketUp))
      {
         rewiredController.SetAxisValue("Dump", 1);
      }
      else if (BabelInput.GetButtonValue(BabelSignal.BucketDown))
      {
         rewiredController.SetAxisValue("Dump", -1);
      }else if (!BabelInput.GetButtonValue(BabelSignal.BucketUp) && !BabelInput.GetButtonValue(BabelSignal.BucketDown))
      {
         rewiredController.SetAxisValue("Dump", 0);
      }
   }

   protected override void SetRetarder()
   {
      this.rewiredController.SetButtonValue("Retarder0", BabelInput.GetButtonValue(BabelSignal.Retarder0));
      // Retarder1 is pressed only when none of positions 0, 2 and 3 is active.
      this.rewiredController.SetButtonValue("Retarder1", !BabelInput.GetButtonValue(BabelSignal.Retarder0) && !BabelInput.GetButtonValue(BabelSignal.Retarder2) && !BabelInput.GetButtonValue(BabelSignal.Retarder3));
      this.rewiredController.SetButtonValue("Retarder2", BabelInput.GetButtonValue(BabelSignal.Retarder2));
      this.rewiredController.SetButtonValue("Retarder3", BabelInput.GetButtonValue(BabelSignal.Retarder3));
   }

   /// <summary>
   /// This override and the next two are empty, so on this type these steps write nothing.
   /// </summary>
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
