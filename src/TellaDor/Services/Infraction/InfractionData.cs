/*
 * Holds one infraction ID, stored in XML as an ID element, with a readable ToString.
 */
using System.Xml.Serialization;

namespace TellaDor.Services.Infraction
{
    public class InfractionData
    {
        [XmlElement("ID")]
        public string ID { get; set; }

        public override string ToString()
        {
            return "[Infraction: " + "ID=" + ID + "]";
        }
    }
}
