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
