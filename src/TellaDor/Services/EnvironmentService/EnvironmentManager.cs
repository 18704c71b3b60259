using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The environment's own objects in the scene: its events and, in a product with a deformable
    /// surface, the surface's environment; neither changes with the weather or the daytime.
    /// </summary>
    public class EnvironmentManager : EnvironmentBridgeManager
    {
        private readonly EnvironmentInstaller.Settings _settings;
        private GameObject _events;
        private GameObject _deformableSurface;

        public EnvironmentManager(IConfiguration configuration, EnvironmentInstaller.Settings settings) : base(configuration)
        {
            _settings = settings;
        }

        public override void Initialize(Transform transform)
        {
            base.Initialize(transform);
            if (ObjectUtil.IsNotNull(_settings._envEvents))
            {
                _events = Object.Instantiate(_settings._envEvents);
            }
            if (_settings.hasDeformableSurface && ObjectUtil.IsNotNull(_settings._deformableSurface))
            {
                _deformableSurface = Object.Instantiate(_settings._deformableSurface);
            }
            SendBridgeReady();
        }

        public override void Dispose()
        {
            Object.Destroy(_events);
            Object.Destroy(_deformableSurface);
        }
    }
}
