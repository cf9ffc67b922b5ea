/*
 * Acts as a top-level container for saved web reporting data. It holds equipment identity, the
 * chart data list, saved chart sections, filter and section settings, nested saved data for RTV
 * charts, an RTV panel, an error entry, a saved chart and equipment status data. Each member is
 * omitted from output while null, or while 0 for EquipmentId.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.ServiceContracts;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    /// <summary>
    /// Unlike the other contracts here, no Namespace is set, so the default data contract namespace
    /// applies. KnownType registers WebReportingData with the serializer for this graph.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    [KnownType(typeof(WebReportingData))]
    public class WebReportingSavedData
    {
        #region WEBREPORTING PROPERTIES

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        /// <summary>
        /// ShiftNames is a data member in this type, so a non-null value is serialized.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string ShiftNames { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public List<WebReportingData> WebReportingChartData{ get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public WebReportingSavedChartSection SavedChartSections { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public DefaultFilterWebSettings WebFilterSavedSettings { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public WebSavedSectionSettings SavedSettingsSection { get; set; }

        /// <summary>
        /// Nests further WebReportingSavedData objects, so the graph is recursive and each child
        /// can carry its own charts, panel and error data.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public List<WebReportingSavedData> WebRTVChartData { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public RTVPanel WebRTVPanel { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public ErrorData ErrorData { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public WebSavedChart WebSavedData { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public List<WebReportingEquipmentStatusData> WebReportingStatusData { get; set; }

        #endregion
    }
}
