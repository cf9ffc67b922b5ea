/*
 * Holds one equipment's per-period status rows for a report, with its id and name serialized
 * alongside the list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContract(Namespace = "")]
    [System.Serializable]
    public class WebReportingEquipmentStatusPerPeriodData : IWebReportingData
    {
        [DataMember(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        /// <summary>
        /// ShiftNames has no DataMember, so data contract serialization does not write it.
        /// </summary>
        public string ShiftNames { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<WebReportingPerPeriodData> PerPeriodData { get; set; }
    }
}
