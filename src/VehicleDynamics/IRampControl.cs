namespace VehicleDynamics
{
    public partial interface IRampControl
    {
        int Status { get; }

        bool IsMoving { get; }
    }
}
