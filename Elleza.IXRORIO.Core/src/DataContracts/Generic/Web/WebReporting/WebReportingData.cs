/*
 * Declares the report rows as data contracts that also carry [Serializable], so they can go
 * through a DataContractSerializer and also through BinaryFormatter, as ToCompressedStream and
 * ToDecompressedStream use. The timeline and summary rows share the seven text fields of
 * AWebReportingDCIData, and the other classes have no members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    /// <summary>
    /// Common part of the DCI report rows (timelines, summaries, markers).
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class AWebReportingDCIData
    {
        /// <summary>
        /// As in the settings, null values are left out of the XML; all times, durations and
        /// colours are text, parsed or shown by the code that reads them.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ForegroundColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string StartTime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string StartTimeISO { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Duration { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string DurationValue { get; set; }
    }

    /// <summary>
    /// Adds no members: the type only gives the row its own contract name, which the
    /// DataContractSerializer writes as the root element name when the row is serialized on its
    /// own.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class WebReportingFeedRateOverrideTimelineData : AWebReportingDCIData
    {
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class WebReportingFeedRateOverrideSummaryData : AWebReportingDCIData
    {
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class WebReportingControllerModeTimelineData : AWebReportingDCIData
    {
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class WebReportingControllerModeSummaryData : AWebReportingDCIData
    {
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class WebReportingMarkerData
    {
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class WebReportingEquipmentData
    {
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class WebReportingData
    {
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class WebReportingEquipmentStatusData
    {
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class RTVPanel
    {
    }
}
