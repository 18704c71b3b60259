using System.Xml.Serialization;

namespace VehicleBuilder
{
    /// <summary>
    /// A stored record: its id, its name and its values.
    /// </summary>
    public class ItemWithVariables
    {
        [XmlAttribute]
        public int id;

        [XmlAttribute]
        public string name;

        public ItemVariables values = new ItemVariables();
    }
}
