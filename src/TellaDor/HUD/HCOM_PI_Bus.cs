/*
 * Drives the instructor panel's bus controls: stop and upload request selectables for common
 * passengers and, when the vehicle is configured for handicapped passengers, for handicapped ones.
 * InitializeComponent caches the descriptor and the handicapped flag. ShowComponent wires button
 * clicks and passenger-service network events, and OnDisable removes the same handlers under the
 * same Available and handicapped conditions. Network events and clicks both end in the four Set
 * methods. Each passes the inverse of its argument to ToggleVisualActivation and the argument
 * itself to the button's HCOM_PI_Value enabled flag.
 */
using System;
using TellaDor.Services;
using VehicleDynamics;
using Zenject;
using TellaDor.Services.Passengers;

namespace TellaDor.HUD
{
    public class HCOM_PI_Bus : InstructorHComponent
    {

        [Inject] IVehicleService vehicleService;
        /// <summary>
        /// Optional injection, so this can be null; CheckCategoryAvailability then reports the
        /// component as unavailable.
        /// </summary>
        [InjectOptional] IPIPassengersService passengersService;

        /// <summary>
        /// Cast from the descriptor in InitializeComponent and dereferenced by every other method,
        /// so InitializeComponent must run before ShowComponent, a click or OnDisable.
        /// </summary>
        private HDES_PI_Bus busDescriptor;

        /// <summary>
        /// Read once at initialization from the remote vehicle's HUD configuration. It decides
        /// whether the handicapped controls are wired or hidden and gates handicapped network
        /// requests. It must not change between ShowComponent and OnDisable, or unsubscription
        /// would no longer mirror subscription.
        /// </summary>
        private bool isAdaptedForHandicapped;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            busDescriptor = (HDES_PI_Bus)descriptor;

            isAdaptedForHandicapped = vehicleService.RemoteStaticInfo.HudConfigurationParameters.IsAdaptedForHandicapped;
        }

        protected override void CheckCategoryAvailability()
        {
            // Both checks are needed: the service is injected optionally, and even when it is
            // present BusSystemAvailable must be true. ShowComponent and OnDisable return early
            // when this is false, which also keeps them from dereferencing a null service.
            Available = passengersService != null && passengersService.BusSystemAvailable;
        }

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);
            if (!Available)
            {
                return;
            }

            // Click handlers are attached each time the component is shown rather than at
            // initialization; OnDisable detaches them.
            busDescriptor.StopRequestedForCommonSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            busDescriptor.UploadRequestedForCommonSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;

            if (isAdaptedForHandicapped)
            {
                busDescriptor.StopRequestedForHandicappedSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
                busDescriptor.UploadRequestedForHandicappedSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            }
            else
            {
                // Without handicapped adaptation, the parents of both handicapped selectables are
                // deactivated instead of subscribed, so those controls cannot be clicked and
                // OnDisable skips them.
                busDescriptor.StopRequestedForHandicappedSelectable.transform.parent.gameObject.SetActive(false);
                busDescriptor.UploadRequestedForHandicappedSelectable.transform.parent.gameObject.SetActive(false);
            }

            // From here on, network requests from the passengers service drive the same controls
            // that local clicks clear.
            passengersService.OnNetRequestBusStop += ReceiveReleaseStopRequested;
            passengersService.OnNetUploadRequested += ReceiveReleaseUploadRequested;
            passengersService.OnNetReleaseAllPassengersRequests += ReceiveReleasePassengersRequests;
        }

        /// <summary>
        /// Matches the clicked selectable by reference and passes false to clear that single
        /// request. The release selectable instead calls ReceiveReleasePassengersRequests, which
        /// passes true to all controls. A null or unmatched selectable does nothing.
        /// </summary>
        void OnClickPIButton(UnityEngine.UI.Selectable obj)
        {
            if (obj != null)
            {
                if (obj == busDescriptor.ReleaseRequestsSelectable)
                {
                    ReceiveReleasePassengersRequests();
                }
                else if (obj == busDescriptor.StopRequestedForCommonSelectable)
                {
                    SetStopRequestedForCommon(false);
                }
                else if (obj == busDescriptor.StopRequestedForHandicappedSelectable)
                {
                    SetStopRequestedForHandicapped(false);
                }
                else if (obj == busDescriptor.UploadRequestedForCommonSelectable)
                {
                    SetUploadRequestedForCommon(false);
                }
                else if (obj == busDescriptor.UploadRequestedForHandicappedSelectable)
                {
                    SetUploadRequestedForHandicapped(false);
                }
            }
        }

        /// <summary>
        /// Passes true for the matching passenger type. A handicapped request is ignored when the
        /// vehicle is not adapted: Handicapped with isAdaptedForHandicapped false changes nothing,
        /// since those controls are hidden.
        /// </summary>
        void ReceiveReleaseStopRequested(PassengerType passengerType)
        {
            if (passengerType.Equals(PassengerType.Common))
            {
                SetStopRequestedForCommon(true);
            }
            if (isAdaptedForHandicapped && passengerType.Equals(PassengerType.Handicapped))
            {
                SetStopRequestedForHandicapped(true);
            }
        }
        /// <summary>
        /// Follows the same rules as ReceiveReleaseStopRequested, for upload requests; the two
        /// checks are independent, so their order does not change the result.
        /// </summary>
        void ReceiveReleaseUploadRequested(PassengerType passengerType)
        {
            if (isAdaptedForHandicapped && passengerType.Equals(PassengerType.Handicapped))
            {
                SetUploadRequestedForHandicapped(true);
            }
            if (passengerType.Equals(PassengerType.Common))
            {
                SetUploadRequestedForCommon(true);
            }
        }

        /// <summary>
        /// Shared by the release-all network event and the release selectable's click. It passes
        /// true to both common controls and, only when adapted, to both handicapped ones.
        /// </summary>
        void ReceiveReleasePassengersRequests()
        {
            SetStopRequestedForCommon(true);
            SetUploadRequestedForCommon(true);
            if (isAdaptedForHandicapped)
            {
                SetStopRequestedForHandicapped(true);
                SetUploadRequestedForHandicapped(true);
            }
        }

        /// <summary>
        /// As in the other three Set methods, true turns the selectable's visual activation off and
        /// enables its HCOM_PI_Value, and false does the reverse, so the two states stay opposite.
        /// </summary>
        void SetUploadRequestedForCommon(bool enable)
        {
            ToggleVisualActivation(busDescriptor.UploadRequestedForCommonSelectable, !enable);
            busDescriptor.UploadRequestedForCommonSelectable.GetComponent<HCOM_PI_Value>().enabled = enable;
        }

        void SetUploadRequestedForHandicapped(bool enable)
        {
            ToggleVisualActivation(busDescriptor.UploadRequestedForHandicappedSelectable, !enable);
            busDescriptor.UploadRequestedForHandicappedSelectable.GetComponent<HCOM_PI_Value>().enabled = enable;
        }

        void SetStopRequestedForCommon(bool enable)
        {
            ToggleVisualActivation(busDescriptor.StopRequestedForCommonSelectable, !enable);
            busDescriptor.StopRequestedForCommonSelectable.GetComponent<HCOM_PI_Value>().enabled = enable;
        }
        void SetStopRequestedForHandicapped(bool enable)
        {
            ToggleVisualActivation(busDescriptor.StopRequestedForHandicappedSelectable, !enable);
            busDescriptor.StopRequestedForHandicappedSelectable.GetComponent<HCOM_PI_Value>().enabled = enable;
        }

        /// <summary>
        /// Unity calls this when the component is disabled. The Available guard matches
        /// ShowComponent's, so passengersService is never dereferenced when it is null; removing a
        /// handler that was never added leaves a C# event unchanged.
        /// </summary>
        void OnDisable()
        {
            if (!Available)
            {
                return;
            }

            if (isAdaptedForHandicapped)
            {
                busDescriptor.StopRequestedForHandicappedSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
                busDescriptor.UploadRequestedForHandicappedSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            }

            busDescriptor.StopRequestedForCommonSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            busDescriptor.UploadRequestedForCommonSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;

            passengersService.OnNetRequestBusStop -= ReceiveReleaseStopRequested;
            passengersService.OnNetUploadRequested -= ReceiveReleaseUploadRequested;
            passengersService.OnNetReleaseAllPassengersRequests -= ReceiveReleasePassengersRequests;
        }
    }
}
