using TellaDor.Configuration;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService.Shadow
{
    public class ShadowManager : IShadowManager
    {
        [Inject]
        private IConfiguration _configuration = default;

        private bool _inTunnel;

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
