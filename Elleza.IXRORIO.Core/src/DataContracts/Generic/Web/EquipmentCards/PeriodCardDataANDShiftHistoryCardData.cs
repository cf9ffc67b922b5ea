/*
 * Serializable data shapes for two card outputs. One is period data with averages, colors and
 * segments. The other is shift history, holding a list of per-shift measures and a color set.
 * Members marked EmitDefaultValue = false are dropped from serialized output when they are null or
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;


namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards
{
    [DataContract(Namespace = "")]
    [Serializable]
    public class PeriodCardData : IEquipmentCardData
    {
        /// <summary>
        /// EquipmentId and EquipmentName carry no DataMember, so serialization driven by the
        /// DataContract attribute leaves them out.
        /// </summary>
        public int EquipmentId { get; set; }

        public string EquipmentName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentCardSection { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string AverageColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AveragePct { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ForegroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<SegmentCardData> SegmentCardData { get; set; }



    }

    [DataContract(Namespace = "")]
    [Serializable]
    public class ShiftHistoryCardData : IEquipmentCardData
    {
        /// <summary>
        /// Unlike the other members, EquipmentCardSection has no EmitDefaultValue setting and is
        /// written even when null.
        /// </summary>
        [DataMember]
        public string EquipmentCardSection { get; set; }
        /// <summary>
        /// As in PeriodCardData, these two have no DataMember and are left out of the data
        /// contract.
        /// </summary>
        public int EquipmentId { get; set; }

        public string EquipmentName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<ShiftHistoryDataItemCardData> ShiftData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public ShiftHistoryColorCardData Colors { get; set; }
    }


    [DataContract(Namespace = "")]
    [Serializable]
    public class ShiftHistoryColorCardData
    {

        [DataMember(EmitDefaultValue = false)]
        public string ForegroundColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string InCycle { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string UnknownDowntime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PlannedDowntime { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string UnplannedDowntime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string GoodParts { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ScrapParts { get; set; }

    }

    [DataContract(Namespace = "")]
    [Serializable]
    public class ShiftHistoryDataItemCardData
    {
        [DataMember(EmitDefaultValue = false)]
        public string DateTime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ShiftName { get; set; }

        /// <summary>
        /// Because EmitDefaultValue is false on these doubles, a measure of exactly 0 is not
        /// written, so a missing value in the output corresponds to 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double InCycle { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public double UnknownDowntime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double PlannedDowntime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double UnplannedDowntime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double GoodParts { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double ScrapParts { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public double PPHPct { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double UtilizationPct { get; set; }
    }

}
