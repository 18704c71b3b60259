using TellaDor.Services.Infraction;
using Zenject;

namespace TellaDor.Services
{
    public delegate void TargetChange(DriverTargetService.TargetKey targetType, ITargetValue targetValue);

    public interface IDriverTargetService
    {
        event TargetChange OnTargetChange;

        bool IsServiceReady { get; }

        int MaxPoints { get; }

        int CurrentPoints { get; }
    }

    /// <summary>
    /// The driver's licence points: with a "LICENSE_POINTS" exercise parameter the driver starts
    /// the loaded exercise with that many and loses one for each infraction, down to none.
    /// </summary>
    public class DriverTargetService : IDriverTargetService, IInitializable, IInitializeInScene
    {
        public const string LicensePointsParam = "LICENSE_POINTS";

        public enum TargetKey
        {
            Accelerator,
            Brake,
            Clutch,
            Speedometer,
            Tachometer
        }

        public event TargetChange OnTargetChange;

        [Inject]
        private IContextService _context;

        [Inject]
        private IInfractionService _infractionService;

        [Inject]
        private IOrchestrator _orchestrator;

        public bool IsServiceReady { get; private set; }

        public int MaxPoints { get; private set; }

        public int CurrentPoints { get; private set; }

        public void Initialize()
        {
            _orchestrator.SubscribeInitializeInScene(this);
        }

        public void InitializeInScene()
        {
            string points;
            if (_context.ModifiedExerciseParameteres.TryGetValue(LicensePointsParam, out points))
            {
                MaxPoints = CurrentPoints = int.Parse(points);
                _infractionService.SubscribeAnyInfraction(data => CurrentPoints = System.Math.Max(0, CurrentPoints - 1));
                IsServiceReady = true;
            }
        }
    }

    public interface ITargetValue
    {
    }

    /// <summary>
    /// A target range: on a pedal the travel from 0 to 1, on a gauge the gauge's units.
    /// </summary>
    public class RangeTargetValue : ITargetValue
    {
        public float MinValue;
        public float MaxValue;
    }
}
