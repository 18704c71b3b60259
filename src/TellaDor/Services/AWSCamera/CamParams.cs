using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// A logic camera renders on one camera per screen of the product.
    /// </summary>
    public class CamParams
    {
        public CamParams()
        {
            Screens = 1;
        }

        public CamParams(IConfiguration configuration, IExerciseConfiguration exerciseConfiguration)
        {
            Screens = Mathf.Max(1, configuration.GetIntValue("Product_Screen_Number"));
        }

        public int Screens { get; }
    }
}
