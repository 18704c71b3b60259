using System;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>
    /// The product's description, read from the ProductModel element of the configuration file.
    /// </summary>
    [Serializable]
    public partial class ProductModel
    {
        [XmlAttribute]
        public string ProductRoot;

        /// <summary>
        /// Resource path of the product's statistics filter.
        /// </summary>
        [XmlAttribute]
        public string ProductStatisticsFilter;

        [XmlAttribute]
        public string ProductLogoFileName;

        /// <summary>The product's web page, which the instructor's browser button opens.</summary>
        [XmlAttribute]
        public string ProductSocratesURL;

        /// <summary>The monitor that shows the HUD when the product has more than one.</summary>
        [XmlAttribute]
        public int ProductHudMonitorIndexScreen;

        /// <summary>Whether the product runs the AGX physics simulation.</summary>
        [XmlAttribute]
        public bool EnableAlgoryx;

        /// <summary>Whether the product's scenery has a deformable surface, whose environment the
        /// environment installer then creates.</summary>
        [XmlAttribute]
        public bool HasDeformableSurface;

        /// <summary>Whether the in-game screen of a replay has the observer's panels.</summary>
        [XmlAttribute]
        public bool ProductHasObserverPanel;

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

        /// <summary>Whether pedestrians, animals and other entities may cross the road.</summary>
        [XmlAttribute]
        public bool ProductEnableEntitiesCrossing;

        [XmlAttribute]
        public bool ProductHasBreathalyzerLevel;

        [XmlAttribute]
        public bool ProductHasTirednessLevel;

        [XmlAttribute]
        public bool InstructorPositioningAvailable;
    }
}
