using TellaDor.Services.EnvironmentService;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The kind of vegetation a country has.
    /// </summary>
    public class VegetationLocalizationSetting : ScriptableObject
    {
        public EnvironmentParams.TVegetation VegetationType;
    }
}
