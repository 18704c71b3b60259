/*
 * Counts the driver's licence points for an exercise. Initialize, run by Zenject, only registers
 * with the orchestrator, which later calls InitializeInScene. That step reads the parameter from
 * the modified exercise parameters, sets both counts and subscribes to every infraction. Without
 * the parameter the service stays not ready and both counts stay zero.
 */
using TellaDor.Services.Infraction;
using Zenject;

namespace TellaDor.Services
{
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
                // Both counts start equal. A value that is not an integer makes int.Parse throw,
                // so the subscription and readiness below never happen.
                MaxPoints = CurrentPoints = int.Parse(points);
                // Max with zero keeps the count from going negative: with 1 point, two infractions
                // leave 0, then 0.
                _infractionService.SubscribeAnyInfraction(data => CurrentPoints = System.Math.Max(0, CurrentPoints - 1));
                IsServiceReady = true;
            }
        }
    }
}
