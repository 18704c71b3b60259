using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace VehicleBuilder
{
    /// <summary>
    /// Slots of a vehicle record's values that are read by name.
    /// </summary>
    public enum ItemId
    {
        SerializedSettings = 1,
        IsBus = 2
    }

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

    /// <summary>
    /// A record's values by slot; a value's resource is loaded when it is read.
    /// </summary>
    public class ItemVariables : List<ItemVariable>
    {
        public bool ExistsId(int id) => Find(v => v.id == id) != null;

        public bool Exists(int id) => ReadObject(id) != null;

        public Object ReadObject(int id)
        {
            var variable = Find(v => v.id == id);
            return variable == null || string.IsNullOrEmpty(variable.resource) ? null : Resources.Load(variable.resource);
        }
    }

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
