/// <summary>
/// A controller fed by the Babel cockpit: the steering wheel, the sequential gear lever and the
/// helpers that copy cockpit signals to the controller's elements.
/// </summary>
public abstract class AbstractBabelControllerForRewiredBase : CustomControllerForRewired
{
   public override string GetControllerName()
   {
      return "Babel";
   }

   /// <summary>
   /// The wheel's 0..1 becomes -1..1, so 0.5 is straight ahead.
   /// </summary>
   protected virtual void ScaleWheelValue()
   {
      SetAxis("Wheel", BabelSignal.Wheel, 0, 1, -1, 1);
   }

   protected virtual void SetSecuencialGears()
   {
      SetButton("GearUp", BabelSignal.GearUp);
      SetButton("GearDown", BabelSignal.GearDown);
   }

   protected void SetButton(string buttonName, BabelSignal signal)
   {
      rewiredController.SetButtonValue(buttonName, BabelInput.GetButtonValue(signal));
   }

   protected void SetAxis(string axisName, BabelSignal signal, float fromMin, float fromMax, float toMin, float toMax)
   {
      rewiredController.SetAxisValue(axisName, MathUtils.Scale(BabelInput.GetAxisValue(signal), fromMin, fromMax, toMin, toMax));
   }

   /// <summary>
   /// -1 while only the negative button is held, 1 while only the positive one is, else 0.
   /// </summary>
   protected float TransformTwoButtonsToOneAxis(BabelSignal negativeButton, BabelSignal positiveButton)
   {
      return (BabelInput.GetButtonValue(positiveButton) ? 1f : 0f) - (BabelInput.GetButtonValue(negativeButton) ? 1f : 0f);
   }
}
