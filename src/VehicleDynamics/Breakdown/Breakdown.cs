namespace VehicleDynamics.Breakdown
{
    /// <summary>
    /// A breakdown that has happened or has been repaired.
    /// </summary>
    public class Breakdown
    {
        public Breakdown(Id id, bool isBrokenDown)
        {
            Id = id;
            IsBrokenDown = isBrokenDown;
        }

        public Id Id { get; private set; }

        public bool IsBrokenDown { get; private set; }
    }
}
