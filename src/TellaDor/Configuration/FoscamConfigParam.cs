using System;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>
    /// The security camera of a simulator's station, by the simulator's serial number: where its
    /// stream is and the account it is watched with.
    /// </summary>
    [Serializable]
    public class FoscamConfigParam
    {
        [XmlAttribute]
        public string Id;

        [XmlAttribute]
        public string User;

        [XmlAttribute]
        public string Password;

        [XmlAttribute]
        public string Ip;

        [XmlAttribute]
        public string Port;
    }
}
