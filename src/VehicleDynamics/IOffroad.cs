namespace VehicleDynamics
{
    /// <summary>
    /// Tells when wheels leave the road (with how many are off) and when all are back on it.
    /// </summary>
    public interface IOffroad
    {
        event System.Action<int> OnOffroad;

        event System.Action OnOnroad;
    }
}
