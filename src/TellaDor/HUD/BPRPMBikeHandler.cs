/*
 * Registers an RPM needle that follows the bus RPM value after base initialization.
 */
namespace TellaDor.HUD
{
  public class BPRPMBikeHandler : GenericPanelHandler
  {
    protected HDES_BP_RPM _descRPMBike;

    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
      base.InitializeComponent(screen, descriptor);
      _descRPMBike = GetComponent<HDES_BP_RPM>();
      RegisterNeedle(_descRPMBike.RPMNeedle, () => NeedleValueFor(DataBusKey.RPM));
    }
  }
}
