namespace TellaDor.Services
{
    /// <summary>
    /// The bus passengers' stop requests.
    /// </summary>
    public interface IPassengersService
    {
        bool StopRequestedByCommon { get; }

        bool StopRequestedByHandicapped { get; }
    }
}
