using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.Shadow
{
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
