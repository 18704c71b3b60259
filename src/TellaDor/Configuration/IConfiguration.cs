using System.Collections.Generic;

namespace TellaDor.Configuration
{
    public interface IConfiguration
    {
        ProductModel ProductModel { get; }

        /// <summary>
        /// The product that Training Manager exercises are made for.
        /// </summary>
        string TMBaseProduct { get; }

        ResultDB ResultsParametersDB { get; }

        int GetIntValue(string key);

        float GetFloatValue(string key);

        string GetStrValue(string key);

        ParamDB OriginalSimParametersDB { get; }

        /// <summary>
        /// The stations' security cameras, null when the product has none.
        /// </summary>
        FoscamConfigDB FoscamConfigurationDB { get; }

        /// <summary>
        /// The parameters the free practice menu lets the user choose.
        /// </summary>
        ConfigurationParam[] FreePracticeParameters { get; }

        T GetSetting<T>() where T : UnityEngine.Object;

        /// <summary>
        /// The country the product is localized for ("Country"), empty when none.
        /// </summary>
        string Country { get; }

        /// <summary>
        /// The weathers the product offers, by their TWeather names.
        /// </summary>
        string[] ProductWeathers { get; }

        /// <summary>
        /// The product's exercise templates, by id.
        /// </summary>
        Dictionary<string, ExerciseTemplate> ExerciseTemplatesDB { get; }
    }
}
