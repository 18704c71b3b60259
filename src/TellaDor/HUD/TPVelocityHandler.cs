/*
 * Panel handler that drives the velocity needle from the Velocity value on the bus.
 */
using UnityEngine;

namespace TellaDor.HUD
{
public class TPVelocityHandler : GenericPanelHandler
{
    HDES_TP_Velocity _descVelocity;
    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
        _descVelocity = GetComponent<HDES_TP_Velocity>();
        base.InitializeComponent(screen, descriptor);
        RegisterNeedle(_descVelocity.VelocityNeedle, () => NeedleValueFor(DataBusKey.Velocity));
    }
}
}
