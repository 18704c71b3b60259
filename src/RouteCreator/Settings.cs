using UnityEngine;
using System.Xml.Serialization;

/*
    Description : This script implements the settings and components of the nodes created on TM lines.
 */

namespace RouteCreator
{
    [System.Serializable]
    public class Settings
    {
        //Node Identifier
        [XmlElement("id")]
        public int id { get; set; }

        //Belonging line identifier
        [XmlElement("belongingLineId")]
        public int belongingLineId { get; set; }

        //Node coordinates
        [XmlElement("nodePos")]
        public Vector3 nodepos { get; set; }

        //Is this node part of the line renderer path?
        [XmlElement("isPartOfLineRenderPath")]
        public bool isPartOfLineRenderPath { get; set; }
    }
}
