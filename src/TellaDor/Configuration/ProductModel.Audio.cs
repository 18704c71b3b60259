using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    public partial class ProductModel
    {
        /// <summary>
        /// The sound banks loaded for the whole run: the one every product shares and the product's
        /// own.
        /// </summary>
        [XmlAttribute]
        public string CommonAudiobank;

        [XmlAttribute]
        public string Audiobank;

        /// <summary>
        /// Master volume while a locution speaks, and the weather's volume, from 0 to 100.
        /// </summary>
        [XmlAttribute]
        public float VolumeMaster = 100f;

        [XmlAttribute]
        public float WeatherVolume = 100f;
    }
}
