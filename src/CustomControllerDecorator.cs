/// <summary>
/// Forwards initialization, disposal, naming and polling to the injected controller, and binds and
/// polls itself as well. Subclasses override a method to write extra values after the wrapped one
/// has written its own.
/// </summary>
public abstract class CustomControllerDecorator : CustomControllerForRewired
{
   [Zenject.Inject]
   public CustomControllerForRewired controllerToDecorate;

   public override void Initialize()
   {
      this.controllerToDecorate.Initialize();
      base.Initialize();
   }

   public override void Dispose()
   {
      this.controllerToDecorate.Dispose();
      base.Dispose();
   }

   public override string GetControllerName()
   {
      return this.controllerToDecorate.GetControllerName();
   }

   public override void GetInputsFromHardware()
   {
      this.controllerToDecorate.GetInputsFromHardware();
   }
}
