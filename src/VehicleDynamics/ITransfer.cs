/*
 * Reports the transfer's TransferState and whether the differential lock is engaged.
 */
namespace VehicleDynamics
{
    public interface ITransfer
    {
        TransferState State { get; }

        bool DifferentialLock { get; }
    }
}
