/*
 * Holds a free route's saved data and maps it to XML with XmlSerializer attributes: id and name as
 * attributes, the rest as elements and arrays. XML ignores the live nodes; their settings are
 * written through nodeSettingsSerializable, and the control and line paths are read from the nodes
 * on each access. createInitDataStruct must run before resetToInitValues, which reads the copy it
 * keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TrainingManager;
using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// A free route as the exercise saves it: character, loop, initial speed, scripts, nodes and
    /// the floor points its path runs on.
    /// </summary>
    [Serializable]
    public class TMFreeRouteData
    {
        [XmlAttribute("id")]
        public int id { get; set; }

        [XmlAttribute("name")]
        public string name { get; set; }

        [XmlElement("prefab")]
        public string prefab { get; set; }

        [XmlElement("loop")]
        public bool loop { get; set; }

        [XmlElement("initialSpeed")]
        public float initialSpeed { get; set; }

        [XmlElement("characterPosition")]
        public Vector3 characterPosition { get; set; }

        [XmlElement("characterRotation")]
        public Vector3 characterRotation { get; set; }

        [XmlArray("Scripts")]
        public List<TMScript> Scripts { get; set; } = new List<TMScript>();

        [XmlIgnore]
        public CustomList<FreeRouteNode> nodes = new CustomList<FreeRouteNode>();

        private List<FreeRouteNode.Settings> _nodeSettingsSerializable;

        [XmlArray("freeRouteNodes")]
        [XmlArrayItem("freeRouteNode")]
        public List<FreeRouteNode.Settings> nodeSettingsSerializable
        {
            // While nodes is non-empty, the live nodes' settings are written. When it is empty,
            // the list last set, such as one read from XML, is returned instead.
            get { return nodes.Count() > 0 ? nodes.nodeSettings.ToList() : _nodeSettingsSerializable; }
            set { _nodeSettingsSerializable = value; }
        }

        [XmlIgnore]
        public Transform[] controlPath { get { return nodes.controlPath; } }

        [XmlIgnore]
        public Transform[] lineRendererPath { get { return nodes.lineRendererPath; } }

        [XmlArray("floorPoints")]
        [XmlArrayItem("floorPoint")]
        public List<Vector3> floorPoints { get; set; }

        private TMFreeRouteData _initValues;

        public TMFreeRouteData()
        {
        }

        /// <summary>
        /// Only id, name and character position are set; the other values keep their defaults.
        /// </summary>
        public TMFreeRouteData(Vector3 initPos, int id, FreeRoutesInstaller.RouteDefaultSettings defaults, string name)
        {
            this.id = id;
            this.name = name;
            characterPosition = initPos;
        }

        /// <summary>
        /// Keeps the values a script may change while the route plays, to restore them later.
        /// </summary>
        public void createInitDataStruct()
        {
            // MemberwiseClone is shallow, so the lists and nodes are shared with the copy. The
            // Vector3, bool and float values are copied, and those cover every value
            // resetToInitValues restores.
            _initValues = (TMFreeRouteData)MemberwiseClone();
        }

        public void resetToInitValues()
        {
            loop = _initValues.loop;
            initialSpeed = _initValues.initialSpeed;
            characterPosition = _initValues.characterPosition;
            characterRotation = _initValues.characterRotation;
        }
    }
}
