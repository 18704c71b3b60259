/// <summary>
/// Adds six automatic-gearbox buttons, read from Babel signals, to the automatic-mode step after
/// the base class's own writes; HandbrakeParking follows the HandBrake signal.
/// </summary>
public class GlobalBabelControllerForRewired : SimesTruckBabelControllerForRewired 
{
    protected override void SetAutomaticMode()
    {
      base.SetAutomaticMode();
      this.rewiredController.SetButtonValue("DriveReducer", BabelInput.GetButtonValue(BabelSignal.DriveReducer));
      this.rewiredController.SetButtonValue("Drive", BabelInput.GetButtonValue(BabelSignal.Drive));
      this.rewiredController.SetButtonValue("Neutral", BabelInput.GetButtonValue(BabelSignal.Neutral));
      this.rewiredController.SetButtonValue("Reverse", BabelInput.GetButtonValue(BabelSignal.Reverse));
      this.rewiredController.SetButtonValue("ReverseReducer", BabelInput.GetButtonValue(BabelSignal.ReverseReducer));
      this.rewiredController.SetButtonValue("HandbrakeParking", BabelInput.GetButtonValue(BabelSignal.HandBrake));
   }
}
