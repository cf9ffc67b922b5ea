/*
 * Holds one equipment's summation columns as ordinal key-value pairs for a list view. ShiftNames
 * is not a data member and is not serialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContract(Namespace = "")]
    [System.Serializable]
    public class WebReportingSummationListViewData : IWebReportingData
    {
        [DataMember(EmitDefaultValue = false)]
        public int EquipmentId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentName { get; set; }

        public string ShiftNames { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<KeyValueOrdinal> ColumnsData { get; set; }
    }
}
