/*
 * Shows which spawn distance for crossing obstacles is selected by lighting one of three buttons.
 * The value arrives over the network: Init registers OnDistanceChanged for PI_SPAWNDISTANCE
 * messages, and that handler forwards the message's distance to OnClickDistanceObstacleButton.
 * OnEnable re-registers and OnDisable unregisters through the stored id, with handlerRegistered
 * tracking whether a registration is live.
 */
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_DistanceObstacles : AbstractHComponent
    {
        private HDES_PI_DistanceObstacles distanceObstaclesDescriptor;

        [Inject]
        private INetworkMessageService netMessageService;
        /// <summary>
        /// Id returned by the registration; OnDisable needs it to unregister the handler.
        /// </summary>
        NetworkMessageID networkMessageId;
        /// <summary>
        /// Stops OnEnable from registering a second handler while the first registration is still
        /// live.
        /// </summary>
        bool handlerRegistered;

        /// <summary>
        /// Zenject calls this inject method after field injection, so netMessageService is already
        /// set here.
        /// </summary>
        [Inject]
        private void Init()
        {
            networkMessageId = netMessageService.RegisterClientMessageHandler<TellaDor.Services.Network.Messages.CrossingSpawnDistanceNetMessage>(NetMessageType.PI_SPAWNDISTANCE, OnDistanceChanged);
            handlerRegistered = true;
        }

        /// <summary>
        /// Maps an exact distance, compared with MathUtils.AreEquals, to a button: 100 lights easy,
        /// 30 lights immediate and 50 lights difficult, each dimming the other two. Any other
        /// value, such as 75, leaves the buttons as they were.
        /// </summary>
        public void OnClickDistanceObstacleButton(float obstacleDistance)
        {
            //View
            if (ObjectUtil.IsNotNull(obstacleDistance))
            {
                if (MathUtils.AreEquals(obstacleDistance, 100f))
                {
                    ToggleVisualActivation(distanceObstaclesDescriptor.easyDistanceButton, true);
                    ToggleVisualActivation(distanceObstaclesDescriptor.immediateDistanceButton, false);
                    ToggleVisualActivation(distanceObstaclesDescriptor.difficultDistanceButton, false);
                }
                else if (MathUtils.AreEquals(obstacleDistance, 30f))
                {
                    ToggleVisualActivation(distanceObstaclesDescriptor.easyDistanceButton, false);
                    ToggleVisualActivation(distanceObstaclesDescriptor.immediateDistanceButton, true);
                    ToggleVisualActivation(distanceObstaclesDescriptor.difficultDistanceButton, false);
                }
                else if (MathUtils.AreEquals(obstacleDistance, 50f))
                {
                    ToggleVisualActivation(distanceObstaclesDescriptor.easyDistanceButton, false);
                    ToggleVisualActivation(distanceObstaclesDescriptor.immediateDistanceButton, false);
                    ToggleVisualActivation(distanceObstaclesDescriptor.difficultDistanceButton, true);
                }
            }
        }

        void OnDistanceChanged(TellaDor.Services.Network.Messages.BaseNetMessage netMsg)
        {
            // The registration is typed to CrossingSpawnDistanceNetMessage, which is why the
            // handler casts to it.
            TellaDor.Services.Network.Messages.CrossingSpawnDistanceNetMessage distanceMessage = netMsg as TellaDor.Services.Network.Messages.CrossingSpawnDistanceNetMessage;
            OnClickDistanceObstacleButton(distanceMessage.distance);
        }

        /// <summary>
        /// Empty override: nothing happens on show, and the base ShowComponent is not called.
        /// </summary>
        public override void ShowComponent(object screenData)
        {

        }

        /// <summary>
        /// Selects 50, lighting the difficult button, as the starting view before any network
        /// message arrives.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            distanceObstaclesDescriptor = (HDES_PI_DistanceObstacles)descriptor;

            // Initial state in view
            OnClickDistanceObstacleButton(50f);
        }

        void OnEnable()
        {
            // netMessageService is still null before injection; in that case registration is left
            // to Init.
            if (!handlerRegistered && netMessageService != null)
            {
                Init();
            }
        }

        void OnDisable()
        {
            // Unregisters by id and clears the flag so the next OnEnable registers again.
            netMessageService.UnRegisterClientMessageHandler(networkMessageId);
            handlerRegistered = false;
        }
    }
}
