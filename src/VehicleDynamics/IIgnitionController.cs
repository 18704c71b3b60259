namespace VehicleDynamics
{
    public partial interface IIgnitionController
    {
        IgnitionState Status { get; }

        /// <summary>
        /// Where the key is turned, Ignite while it cranks the engine.
        /// </summary>
        IgnitionState KeyStatus { get; }

        /// <summary>
        /// True while the ignition does not answer the key.
        /// </summary>
        bool IsBlocked { get; }
    }
}
