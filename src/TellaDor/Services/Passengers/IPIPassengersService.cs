using System;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// The bus passengers as the instructor sees them: whether the student's vehicle carries
    /// passengers, and the simulator's word that a stop or boarding request has been attended or
    /// that all requests are released.
    /// </summary>
    public interface IPIPassengersService
    {
        bool BusSystemAvailable { get; }

        event Action<PassengerType> OnNetRequestBusStop;

        event Action<PassengerType> OnNetUploadRequested;

        event Action OnNetReleaseAllPassengersRequests;
    }
}
