/*
 * Driver points against a maximum, with a change event and a ready flag.
 */
namespace TellaDor.Services
{
    public interface IDriverTargetService
    {
        event TargetChange OnTargetChange;

        bool IsServiceReady { get; }

        int MaxPoints { get; }

        int CurrentPoints { get; }
    }
}
