/*
 * Lights the instructor's failure controls from the remote vehicle's breakdown controller.
 * CheckCategoryAvailability decides whether the component applies, InitializeComponent keeps the
 * descriptor with its breakdown-to-control pairs, the first show that finds the component
 * available subscribes to the controller's breakdown and repair events, and OnDestroy removes
 * those subscriptions.
 */
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// The instructor's failures: each control is on while the student's vehicle suffers its
    /// breakdown, which the control's PI event triggered and the restore event repairs.
    /// </summary>
    public class HCOM_PI_Failure : InstructorHComponent
    {
        [Inject] private IVehicleService _vehicleService;

        private HDES_PI_Failure _failureDescriptor;
        private IBreakdownController _breakdownController;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _failureDescriptor = (HDES_PI_Failure)descriptor;
        }

        protected override void CheckCategoryAvailability()
        {
            Available = ObjectUtil.IsNotNull(_vehicleService.RemoteMotorVehicle) && ObjectUtil.IsNotNull(_vehicleService.RemoteMotorVehicle.BreakdownController);
        }

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);
            // Subscribing only once keeps repeated shows from adding the handler again, which
            // would make it run twice per event.
            if (!Available || ObjectUtil.IsNotNull(_breakdownController))
            {
                return;
            }
            _breakdownController = _vehicleService.RemoteMotorVehicle.BreakdownController;
            _breakdownController.OnBrokendown += HandleOnBreakdown;
            // Both events share one handler because the breakdown's IsBrokenDown tells them apart:
            // true after a breakdown, false after a repair.
            _breakdownController.OnRepaired += HandleOnBreakdown;
        }

        private void HandleOnBreakdown(Breakdown breakdown)
        {
            // Every pair whose breakdown id matches is toggled, so several controls can mirror the
            // same breakdown.
            foreach (var selectable in _failureDescriptor.BreakdownSelectables)
            {
                if (selectable.breakdown == breakdown.Id)
                {
                    ToggleVisualActivation(selectable.component, breakdown.IsBrokenDown);
                }
            }
        }

        private void OnDestroy()
        {
            if (ObjectUtil.IsNotNull(_breakdownController))
            {
                _breakdownController.OnBrokendown -= HandleOnBreakdown;
                _breakdownController.OnRepaired -= HandleOnBreakdown;
            }
        }
    }
}
