using StandardServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// HUD Component used to Send a Network Message with the correct Element ID when the component is clicked.
    /// (Used for the Toggle at the right panel).
    /// </summary>
    public class HCOM_PI_Value : AbstractHComponent, IPointerClickHandler
    {
        /// <summary>
        /// Value control that sends a selection message with its action id, either on click or, for
        /// toggles with a pressed time, on a change and again after that time.
        /// </summary>
        [Inject] private INetworkMessageService netService;
        private HDES_PI_Value piDescriptor;
        private Selectable selectable;
        public event System.Action<Selectable> OnClickPIButton;
        /// <summary>
        /// One-shot flag: when false, the next toggle change skips the immediate send and then
        /// resets to true.
        /// </summary>
        private bool _sendNetMessage = true;
        
        /// <summary>
        /// Tracks a pending delayed send so it can be cancelled.
        /// </summary>
        private bool scheduledMessage;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            piDescriptor = descriptor as HDES_PI_Value;
            selectable = GetComponent<Selectable>();

            if (selectable is Toggle && piDescriptor.pressedTime > 0)
            {
                ((Toggle) selectable).onValueChanged.AddListener((bool a) => { ToggleValueChanged(); });
            }
        }

        /// <summary>
        /// Function that triggers when the component is clicked on.
        /// Sends the correct Input Net Message to the server only if its configured for that (property pressedTime will be > 0f for those PI Messages with time to send associated).
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerClick(PointerEventData eventData)
        {
            // Timed toggles send from ToggleValueChanged instead, which keeps a click from sending
            // twice.
            if (piDescriptor.pressedTime <= 0f)
            {
                SendNetMessage();
            }
        }

        private void ToggleValueChanged()
        {
            if(_sendNetMessage)
            {
                SendNetMessage();
            }
            else
            {
                _sendNetMessage = true;
            }

            // Turning the toggle on schedules a second send after the pressed time in seconds;
            // turning it off cancels that send.
            if (((Toggle) selectable).isOn)
            {
                scheduledMessage = true;
                Invoke("SendNetMessage", piDescriptor.pressedTime);
            }
            else
            {
                CancelScheduledMessage();
            }
        }

        public void CancelScheduledMessage()
        {
            if (scheduledMessage)
            {
                CancelInvoke("SendNetMessage");
                scheduledMessage = false;
            }
        }


        /// <summary>
        /// Invoked by name through Invoke, so renaming this method breaks the delayed send.
        /// </summary>
        private void SendNetMessage()
        {
            if (OnClickPIButton != null)
                OnClickPIButton.Invoke(GetComponent<Selectable>());

            netService.ClientSendMessageToServer(NetMessageType.PI_EVENT, new TellaDor.Services.Network.Messages.PIEventNetMessage(piDescriptor.actionId));

            // Clears any pending delayed send, so each scheduled send fires at most once.
            CancelScheduledMessage();
        }

        /// <summary>
        /// Skips the immediate net message on the next toggle value change.
        /// </summary>
        public void ActivateToggleForTime()
        {
            _sendNetMessage = false;
        }

        void OnDestroy()
        {
            if (selectable is Toggle && piDescriptor.pressedTime > 0)
            {
                ((Toggle) selectable).onValueChanged.RemoveAllListeners();
            }
        }

        public override void ShowComponent(object screenData)
        {
            
        }
    }
}
