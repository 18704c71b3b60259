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
    }
}
