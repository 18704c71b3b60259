using System.Xml.Serialization;

namespace VehicleBuilder
{
    /// <summary>
    /// One value of a record: its slot and the resource it names, if any.
    /// </summary>
    public class ItemVariable
    {
        [XmlAttribute]
        public int id;

        [XmlAttribute]
        public string resource;
    }
}
