using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>
    /// The stations' security cameras.
    /// </summary>
    [Serializable]
    public class FoscamConfigDB
    {
        [XmlElement("FoscamConfigParam")]
        public List<FoscamConfigParam> Params = new List<FoscamConfigParam>();

        /// <summary>
        /// The camera of the simulator with that serial number, null when it has none.
        /// </summary>
        public FoscamConfigParam GetParamByID(string id) => Params.FirstOrDefault(p => p.Id == id);
    }
}
