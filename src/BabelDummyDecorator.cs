/// <summary>
/// Polls the wrapped controller, then holds DPadUp pressed on its own controller.
/// </summary>
public class BabelDummyDecorator : CustomControllerDecorator
{
   public override void GetInputsFromHardware()
   {
      base.GetInputsFromHardware();
      this.rewiredController.SetButtonValue("DPadUp", true);
   }
}
