namespace VehicleDynamics.AttachmentPoint
{
    public interface IFifthWheel
    {
        /// <summary>
        /// Whether a trailer is coupled.
        /// </summary>
        bool IsCoupled { get; }
    }
}
