using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.PostProcessing
{
    /// <summary>
    /// The scenery's post-processing; its setting holds no values per weather or daytime, so
    /// nothing changes with them.
    /// </summary>
    public class PostProcessingManager : EnvironmentBridgeManager
    {
        public PostProcessingManager(IConfiguration configuration) : base(configuration)
        {
        }

        public override void Initialize(Transform transform)
        {
            base.Initialize(transform);
            SendBridgeReady();
        }

    }
}
