using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>
    /// The instructor's panel categories that the product offers.
    /// </summary>
    public partial class ProductModel
    {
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
