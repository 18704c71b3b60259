/*
 * Lists three transfer states, valued in declaration order: TwoH 0, FourH 1, FourL 2.
 */
namespace VehicleDynamics
{
    public enum TransferState
    {
        TwoH,
        FourH,
        FourL
    }
}
