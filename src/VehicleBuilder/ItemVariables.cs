using System.Collections.Generic;
using UnityEngine;

namespace VehicleBuilder
{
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
}
