/*
 * Input actions set flags in two arrays indexed by PassengerType: there is a stop action and a
 * boarding action for each passenger type, plus one release action. On the frame the main
 * vehicle's speed drops to a standstill, Tick clears each set flag and sends its type to the other
 * peers. The release action clears every flag and tells the other peers too. Network handlers
 * registered in Initialize turn those same messages back into C# events on the receiving side.
 * Dispose removes both the input subscriptions and the handlers.
 */
using System;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// The bus passengers the instructor plays: a PI event makes a passenger ask to stop or to
    /// board; the bus coming to a standstill attends every request, and the instructor can release
    /// them all. The simulator tells the instructor's side over the network.
    /// </summary>
    public class PassengersService : IPassengersService, IPIPassengersService, IInitializable, ITickable, IDisposable
    {
        /// <summary>
        /// Speed in km/h at or below which the bus counts as stopped; for example, 0.4 counts as
        /// stopped and 0.6 as moving.
        /// </summary>
        private const float StandstillSpeed = 0.5f;

        [Inject] private IInputService _input;
        [Inject] private IVehicleService _vehicleService;
        [Inject] private INetworkMessageService _networkMessageService;

        /// <summary>
        /// Both arrays have one slot per PassengerType value, so a new type needs larger arrays.
        /// </summary>
        private readonly bool[] _stopRequested = new bool[2];
        private readonly bool[] _uploadRequested = new bool[2];
        /// <summary>
        /// Handles of the three client message handlers, kept so that Dispose can unregister them.
        /// </summary>
        private readonly NetworkMessageID[] _handlers = new NetworkMessageID[3];
        /// <summary>
        /// Whether the bus was moving on the previous Tick, used to detect the change from moving
        /// to stopped.
        /// </summary>
        private bool _moving;

        public event Action<PassengerType> OnNetRequestBusStop;
        public event Action<PassengerType> OnNetUploadRequested;
        public event Action OnNetReleaseAllPassengersRequests;

        public bool StopRequestedByCommon => _stopRequested[(int)PassengerType.Common];

        public bool StopRequestedByHandicapped => _stopRequested[(int)PassengerType.Handicapped];

        public bool BusSystemAvailable => _vehicleService.RemoteStaticInfo != null && _vehicleService.RemoteStaticInfo.IsBus();

        public void Initialize()
        {
            foreach (PassengerType type in Enum.GetValues(typeof(PassengerType)))
            {
                // Both passenger types share one callback per kind of request, and the callback
                // works out the type from the action id.
                _input.SubscribeButtonPressed(OnStopRequest, RewiredActions.StopRequest(type));
                _input.SubscribeButtonPressed(OnUploadRequest, RewiredActions.UploadRequest(type));
            }
            _input.SubscribeButtonPressed(OnReleaseRequests, RewiredActions.ReleasePassengersRequests);
            // The message's int value is cast back to PassengerType, the same index that Attend
            // sends.
            _handlers[0] = _networkMessageService.RegisterClientMessageHandler<IntNetMessage>(NetMessageType.PI_BUS_STOP,
                message => OnNetRequestBusStop?.Invoke((PassengerType)((IntNetMessage)message).value));
            _handlers[1] = _networkMessageService.RegisterClientMessageHandler<IntNetMessage>(NetMessageType.PI_BUS_UPLOAD,
                message => OnNetUploadRequested?.Invoke((PassengerType)((IntNetMessage)message).value));
            _handlers[2] = _networkMessageService.RegisterClientMessageHandler<EmptyNetMessage>(NetMessageType.PI_BUS_RELEASE,
                message => OnNetReleaseAllPassengersRequests?.Invoke());
        }

        public void Dispose()
        {
            foreach (PassengerType type in Enum.GetValues(typeof(PassengerType)))
            {
                _input.UnsubscribeButtonPressed(OnStopRequest, RewiredActions.StopRequest(type));
                _input.UnsubscribeButtonPressed(OnUploadRequest, RewiredActions.UploadRequest(type));
            }
            _input.UnsubscribeButtonPressed(OnReleaseRequests, RewiredActions.ReleasePassengersRequests);
            Array.ForEach(_handlers, _networkMessageService.UnRegisterClientMessageHandler);
        }

        /// <summary>
        /// When the bus comes to a standstill, the passengers who asked get off or on.
        /// </summary>
        public void Tick()
        {
            // Nothing is attended until the vehicle service is ready and the remote static info
            // says the vehicle is a bus; flags set before then stay set.
            if (!_vehicleService.IsServiceReady || !BusSystemAvailable)
            {
                return;
            }
            bool moving = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour() > StandstillSpeed;
            // Requests are attended only when the bus goes from moving to stopped. A request made
            // while the bus is already stopped waits until the bus moves off and stops again.
            if (_moving && !moving)
            {
                Attend(_stopRequested, NetMessageType.PI_BUS_STOP, "stop");
                Attend(_uploadRequested, NetMessageType.PI_BUS_UPLOAD, "boarding");
            }
            _moving = moving;
        }

        private void Attend(bool[] requested, NetMessageType type, string request)
        {
            for (int i = 0; i < requested.Length; i++)
            {
                if (requested[i])
                {
                    requested[i] = false;
                    Debug.Log(string.Format("Passengers: the bus attends the {0} request of a {1} passenger", request, (PassengerType)i));
                    _networkMessageService.ServerSendMessageToOthers(type, new IntNetMessage(i));
                }
            }
        }

        private void OnStopRequest(InputEventData data)
        {
            // Any action id other than the Common one is taken as a Handicapped request.
            Request(_stopRequested, data.GetActionId() == RewiredActions.StopRequest(PassengerType.Common) ? PassengerType.Common : PassengerType.Handicapped, "stop");
        }

        private void OnUploadRequest(InputEventData data)
        {
            Request(_uploadRequested, data.GetActionId() == RewiredActions.UploadRequest(PassengerType.Common) ? PassengerType.Common : PassengerType.Handicapped, "boarding");
        }

        private static void Request(bool[] requested, PassengerType type, string request)
        {
            // Repeated requests of one type before a stop collapse into a single flag, so one
            // message is sent per type per stop.
            requested[(int)type] = true;
            Debug.Log(string.Format("Passengers: a {0} passenger asks for a {1}", type, request));
        }

        private void OnReleaseRequests(InputEventData data)
        {
            Array.Clear(_stopRequested, 0, _stopRequested.Length);
            Array.Clear(_uploadRequested, 0, _uploadRequested.Length);
            Debug.Log("Passengers: all requests released");
            // The flags cleared above are local only; the other peers learn of the release through
            // this message.
            _networkMessageService.ServerSendMessageToOthers(NetMessageType.PI_BUS_RELEASE, new EmptyNetMessage());
        }
    }
}
