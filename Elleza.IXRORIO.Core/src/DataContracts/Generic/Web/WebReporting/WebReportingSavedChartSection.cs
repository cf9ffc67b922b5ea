/*
 * Stores a saved chart as six sections of key-value settings: chart, timeframe, options, part
 * number, work order and visualization. Each section is a list that is omitted when null.
 * WebSavedSectionSettings holds a setting's id and title, and WebSavedTimeFrameSection holds a
 * client and a target time zone.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContract(Namespace = "")]
    [System.Serializable]
    public class WebReportingSavedChartSection
    {
        [DataMember(EmitDefaultValue = false)]
        public List<KeyValueData> ChartSectionSettings { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<KeyValueData> TimeframeSectionSettings { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<KeyValueData> OptionsSectionSettings { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<KeyValueData> PartNumberSectionSettings { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<KeyValueData> WorkOrderSectionSettings { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<KeyValueData> VisualizationSectionSettings { get; set; }
    }

    [DataContract(Namespace = "")]
    public class WebSavedSectionSettings
    {
        /// <summary>
        /// These strings default to empty rather than null, so even an unset value is emitted.
        /// EmitDefaultValue false drops only null here.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string SettingId { get; set; } = string.Empty;

        [DataMember(EmitDefaultValue = false)]
        public string Title { get; set; } = string.Empty;
    }

    [DataContract(Namespace = "")]
    public class WebSavedTimeFrameSection
    {
        [DataMember(EmitDefaultValue = false)]
        public string ClientTimeZone { get; set; } = string.Empty;

        [DataMember(EmitDefaultValue = false)]
        public string TargetTimeZone { get; set; } = string.Empty;
    }
}
