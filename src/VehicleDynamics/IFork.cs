namespace VehicleDynamics
{
    public partial interface IFork
    {
        /// <summary>
        /// The forks' height above their lowest, in metres.
        /// </summary>
        float Height { get; }

        ForkPalletController GetPalletController();

        bool IsMoving();

        Movement GetMovement();
    }
}
