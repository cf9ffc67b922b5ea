using System;
using System.Xml;
using System.Xml.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.Configuration
{
    /// <summary>
    /// XML-serializable offset override. The root element is named UserConfiguration, and all four
    /// values are read from attributes as strings without any parsing.
    /// </summary>
    [Serializable()]
    [XmlRoot("UserConfiguration")]
    public class WorkOffsetOverride
    {
        #region ==================================== Properties =========================================

        /// <summary>
        /// Sets or Gets the offset number
        /// </summary>
        [XmlAttribute(AttributeName = "Offset")]
        public string Offset { get; set; }

        /// <summary>
        /// Sets or Gets the offset name
        /// </summary>
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Sets or Gets the axis name
        /// </summary>
        [XmlAttribute(AttributeName = "Axis")]
        public string Axis { get; set; }

        /// <summary>
        /// Sets or Gets the address
        /// </summary>
        [XmlAttribute(AttributeName = "Address")]
        public string Address { get; set; }

        #endregion =============================== Properties =========================================
    }
}
