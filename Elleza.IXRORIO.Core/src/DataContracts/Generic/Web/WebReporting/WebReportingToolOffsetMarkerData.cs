/*
 * Represents a tool-offset marker, adding a path, tool id, type, and the original and new values,
 * all as strings, to the inherited AWebReportingDCIData members.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [Serializable]
    [DataContractAttribute(Namespace = "")]
    public class WebReportingToolOffsetMarkerData : AWebReportingDCIData
    {
        #region WEBREPORTING PROPERTIES

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Path { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string ToolId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string Type { get; set; }

        /// <summary>
        /// OriginalValue and NewValue are independent strings; nothing in this type computes the
        /// change between them.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string OriginalValue { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string NewValue { get; set; }

        #endregion WEBREPORTING PROPERTIES
    }
}
