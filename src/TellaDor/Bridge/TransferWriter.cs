/*
 * Each Write copies the transfer's State and DifferentialLock to the Transfer and DifferentialLock
 * bus keys.
 */
using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    public class TransferWriter : ComponentWriter<ITransfer, TransferWriter>
    {
        public override void Write()
        {
            Bus.Write(DataBusKey.Transfer, Component.State);
            Bus.Write(DataBusKey.DifferentialLock, Component.DifferentialLock);
        }
    }
}
