/*
 * Summarizes utilization for one equipment in a report: an average colour, percentage and total
 * time, colour pairs for cycle status, target and utilization, and a list of per-equipment
 * utilization rows. Those rows are WebReportingEquipmentUtilizationData and may nest their own
 * per-period rows. All values are strings except EquipmentId and that list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContract(Namespace = "")]
    [System.Serializable]
    public class WebReportingUtilizationData : IWebReportingData
    {
        [DataMember(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        /// <summary>
        /// ShiftNames has no DataMember, so the data contract serializer does not write it.
        /// </summary>
        public string ShiftNames { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string AverageColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string AverageDurationPercentage { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string AverageTotalTimeValue { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string AverageTotalTime { get; set; }

        /// <summary>
        /// A null list is omitted, and each element can carry its own UtilizationPerPeriod
        /// children.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingEquipmentUtilizationData> EquipmentUtilizationData { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string CycleStatusBackgroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string CycleStatusForegroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string CycleStatusName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TargetBackgroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TargetForegroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string UtilizationBackgroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string UtilizationForegroundColor { get; set; }
    }
}
