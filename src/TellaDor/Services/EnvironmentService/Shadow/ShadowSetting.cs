using TellaDor.Configuration;
using TellaDor.Services.SceneryService;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService.Shadow
{
    /// <summary>
    /// The scenery's shadows: how far they are drawn outside and inside tunnels.
    /// </summary>
    public class ShadowSetting : ScenerySetting
    {
        public float shadowDistance = 150f;
        public float tunnelShadowDistance = 30f;
    }

    public interface IShadowManager
    {
        /// <summary>
        /// At a tunnel's mouth: the tunnel's shadow distance going in, the open road's coming out.
        /// </summary>
        void ToggleTunnelDistance();

        void OutOfTunnel();
    }

    /// <summary>
    /// Also a bridge of the environment, ready at once: the shadows follow the tunnels, not the
    /// weather or the daytime.
    /// </summary>
    public class ShadowManager : EnvironmentBridgeManager, IShadowManager
    {
        private bool _inTunnel;

        public ShadowManager(IConfiguration configuration) : base(configuration)
        {
        }

        public override void Initialize(Transform transform)
        {
            base.Initialize(transform);
            SendBridgeReady();
        }

        public void ToggleTunnelDistance()
        {
            SetInTunnel(!_inTunnel);
        }

        public void OutOfTunnel()
        {
            SetInTunnel(false);
        }

        private void SetInTunnel(bool inTunnel)
        {
            _inTunnel = inTunnel;
            var setting = _configuration.GetSetting<ShadowSetting>();
            QualitySettings.shadowDistance = inTunnel ? setting.tunnelShadowDistance : setting.shadowDistance;
            Debug.Log($"Shadows drawn up to {QualitySettings.shadowDistance} m");
        }
    }
}
