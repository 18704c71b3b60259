/*
 * Initialize loads the XML once and fills everything else: the flat Params become a key/value map
 * read by GetStrValue and its typed helpers, and each named section is deserialized with
 * XmlSerializer into its DB property. Until Initialize runs, lookups throw and the properties are
 * null. Overrides replace flat values and are also stamped as attributes on the ProductModel
 * element before that element is deserialized. GetSetting prefers settings pushed through Write
 * over Resources assets.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using TellaDor.Services.SceneryService;
using UnityEngine;
using Zenject;

namespace TellaDor.Configuration
{
    /// <summary>
    /// The product configuration: the values of Configuration.xml in the streaming assets, with the
    /// "overrideParams" list applied over them and over the product model's attributes.
    /// </summary>
    public class GlobalConfiguration : IConfiguration, IConfigurationWritable, IInitializable
    {
        public const string FileName = "Configuration.xml";

        /// <summary>
        /// Null when no binding with this id exists; Initialize then applies no overrides.
        /// </summary>
        [InjectOptional(Id = "overrideParams")]
        private List<Param> _overrideParams;

        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        /// <summary>
        /// Settings pushed by Write, one entry per writer type; GetSetting searches these before
        /// Resources.
        /// </summary>
        private readonly Dictionary<System.Type, IConfigurationSettings> _written = new Dictionary<System.Type, IConfigurationSettings>();

        public ProductModel ProductModel { get; private set; }

        public string TMBaseProduct => ProductModel.ProductRoot;

        public ResultDB ResultsParametersDB { get; private set; }

        public ParamDB OriginalSimParametersDB { get; private set; }

        public FoscamConfigDB FoscamConfigurationDB { get; private set; }

        public ConfigurationParam[] FreePracticeParameters { get; private set; }

        public Dictionary<string, ExerciseTemplate> ExerciseTemplatesDB { get; private set; }

        /// <summary>
        /// Builds a new list on each call, and throws if Initialize has not run, since
        /// ExerciseTemplatesDB is still null then.
        /// </summary>
        public List<string> ProductExercises => ExerciseTemplatesDB.Keys.ToList();

        public void Initialize()
        {
            var document = XDocument.Load(Path.Combine(Application.streamingAssetsPath, FileName));
            foreach (var param in document.Root.Element("Params").Elements("Param"))
            {
                // A later Param with the same key replaces an earlier one; a missing value
                // attribute stores null.
                _values[(string)param.Attribute("key")] = (string)param.Attribute("value");
            }
            foreach (var param in _overrideParams ?? new List<Param>())
            {
                _values[param.key] = param.value;
                // Stamping the override here means the deserialized ProductModel sees it too, e.g.
                // key X with value Y becomes attribute X="Y" on the element read below; a null
                // value removes the attribute instead.
                document.Root.Element("ProductModel").SetAttributeValue(param.key, param.value);
            }
            using (var reader = document.Root.Element("ProductModel").CreateReader())
            {
                ProductModel = (ProductModel)new XmlSerializer(typeof(ProductModel)).Deserialize(reader);
            }
            using (var reader = document.Root.Element("ResultsParameters").CreateReader())
            {
                ResultsParametersDB = (ResultDB)new XmlSerializer(typeof(ResultDB), new XmlRootAttribute("ResultsParameters")).Deserialize(reader);
            }
            using (var reader = document.Root.Element("SimParameters").CreateReader())
            {
                OriginalSimParametersDB = (ParamDB)new XmlSerializer(typeof(ParamDB), new XmlRootAttribute("SimParameters")).Deserialize(reader);
            }
            // FoscamConfiguration is the one optional section; without it FoscamConfigurationDB
            // stays null, while the other sections throw when absent.
            if (document.Root.Element("FoscamConfiguration") != null)
            {
                using (var reader = document.Root.Element("FoscamConfiguration").CreateReader())
                {
                    FoscamConfigurationDB = (FoscamConfigDB)new XmlSerializer(typeof(FoscamConfigDB), new XmlRootAttribute("FoscamConfiguration")).Deserialize(reader);
                }
            }
            using (var reader = document.Root.Element("FreePracticeParameters").CreateReader())
            {
                FreePracticeParameters = (ConfigurationParam[])new XmlSerializer(typeof(ConfigurationParam[]), new XmlRootAttribute("FreePracticeParameters")).Deserialize(reader);
            }
            using (var reader = document.Root.Element("ExerciseTemplates").CreateReader())
            {
                // Templates are keyed by Id, so two templates sharing an Id make ToDictionary
                // throw.
                ExerciseTemplatesDB = ((ExerciseTemplateDB)new XmlSerializer(typeof(ExerciseTemplateDB)).Deserialize(reader)).Templates.ToDictionary(t => t.Id);
            }
        }

        public string GetStrValue(string key)
        {
            string value;
            if (!_values.TryGetValue(key, out value))
            {
                // Unlike Country, a missing key is an error here.
                throw new KeyNotFoundException("Configuration key not found: " + key);
            }
            return value;
        }

        /// <summary>
        /// The setting asset named after its type, e.g. "Settings/TrafficSetting".
        /// </summary>
        /// <summary>
        /// The setting a scene wrote (the last writing of each writer), else the asset
        /// "Settings/&lt;type&gt;".
        /// </summary>
        public T GetSetting<T>() where T : Object
        {
            // Returns the first written setting that is a T, otherwise the asset; when several
            // writers hold a T, which one wins follows the dictionary's enumeration order.
            return _written.Values.Select(settings => settings.GetSetting(typeof(T))).OfType<T>().FirstOrDefault()
                ?? Resources.Load<T>("Settings/" + typeof(T).Name);
        }

        /// <summary>
        /// A missing Country yields an empty string rather than an exception.
        /// </summary>
        public string Country => _values.TryGetValue("Country", out string country) ? country : string.Empty;

        /// <summary>
        /// Split without trimming: "A,B" gives "A" and "B", but "A, B" gives "A" and " B"; a
        /// missing key throws.
        /// </summary>
        public string[] ProductWeathers => GetStrValue("Product_Weathers").Split(',');

        public void Write(IConfigurationSettingsWritter writer, IConfigurationSettings settings)
        {
            // Keyed by the writer's runtime type, so a writer's later call replaces its earlier
            // settings.
            _written[writer.GetType()] = settings;
        }

        public int GetIntValue(string key)
        {
            // Invariant culture: "42" parses, while "4.5" or an empty value throws
            // FormatException.
            return int.Parse(GetStrValue(key), CultureInfo.InvariantCulture);
        }

        public float GetFloatValue(string key)
        {
            // Invariant culture, so "1.5" reads as 1.5 whatever the machine's locale.
            return float.Parse(GetStrValue(key), CultureInfo.InvariantCulture);
        }
    }
}
