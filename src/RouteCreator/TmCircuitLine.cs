/*
 * Holds one circuit line for XML serialization: its id, name, color, width, floor points and node
 * list. The live node list is excluded from XML. Its node Settings are written through
 * nodeSettingsSerializable instead, whose getter refreshes from the nodes and whose setter keeps
 * the deserialized list. controlPath and lineRendererPath forward to the node list's cached
 * arrays.
 */
using FullSerializer;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/*
    SUMMARY: Represet a TM circuit Line in a clean way to easy manipulate and serialize
 */

namespace RouteCreator
{
    [System.Serializable]
    public class TmCircuitLine
    {
        [XmlAttribute("id")]
        public int id { get; set; }

        [XmlAttribute("name")]
        public string name { get; set; }

        [XmlIgnore]
        public CircuitLineNodeCustomList<TmCircuitLineNode> nodes;

        /// <summary>
        /// The parameterless constructor lets XmlSerializer create the line. It also starts with an
        /// empty node list and an empty settings list.
        /// </summary>
        public TmCircuitLine()
        {
            nodes = new CircuitLineNodeCustomList<TmCircuitLineNode>();
            _nodeSettingsSerializable = new List<Settings>();
        }

        /// <summary>
        /// Chains to the parameterless constructor for the empty lists. The name is the decimal
        /// text of nameId, the color is white and the width is -1.
        /// </summary>
        public TmCircuitLine(Vector3 initPos, int id, int nameId) : this()
        {
            this.id = id;
            name = nameId.ToString();
            lineColor = Color.white;
            lineWidth = -1;
        }

        [XmlElement("lineColor")]
        public Color lineColor { get; set; }

        [XmlElement("lineWidth")]
        public float lineWidth { get; set; }

        private List<Settings> _nodeSettingsSerializable;

        [XmlArray("circuitLineNodes" )]
        [XmlArrayItem("circuitLineNode", typeof(Settings))]
        public List<Settings> nodeSettingsSerializable
        {
            get
            {
                // Without a backing list, the settings come straight from the nodes and are not
                // cached.
                if (ObjectUtil.IsNull(_nodeSettingsSerializable))
                    return nodes.settingsList();

                // Reading lineRendererPath rebuilds the cached arrays if they are dirty. The
                // settings are refreshed from the nodes only when that array exists, so a list
                // left untouched since the default constructor keeps the stored settings.
                if (ObjectUtil.IsNotNull(nodes.lineRendererPath))
                    _nodeSettingsSerializable = nodes.settingsList();

                return _nodeSettingsSerializable;
            } 
            set 
            { 
                // Used by deserialization to store the settings read from XML.
                _nodeSettingsSerializable = value;  
            }
        }

        [XmlIgnore] 
        public Transform[] controlPath { get { return nodes.controlPath ; } }
        [XmlIgnore]
        public Transform[] lineRendererPath { get { return nodes.lineRendererPath; } }

        [XmlArray("floorPoints")]
        [XmlArrayItem("floorPoint", typeof(Vector3))]
        public List<Vector3> floorPoints { get; set; }
    }
}
