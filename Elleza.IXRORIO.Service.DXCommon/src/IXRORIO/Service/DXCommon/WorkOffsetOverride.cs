/*
 * Holds four string values that XmlSerializer reads from and writes to attributes of a
 * "UserConfiguration" element when this class is the document root.
 */
using System;
using System.Xml.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon {



    [Serializable]
    [XmlRoot("UserConfiguration")]
    public class WorkOffsetOverride {
        /// <summary>
        /// All attributes stay strings, so deserializing performs no numeric parsing or validation.
        /// </summary>
        [XmlAttribute(AttributeName = "Offset")]
        public string Offset { get; set; }
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }
        [XmlAttribute(AttributeName = "Axis")]
        public string Axis { get; set; }
        [XmlAttribute(AttributeName = "Address")]
        public string Address { get; set; }
    }
}
