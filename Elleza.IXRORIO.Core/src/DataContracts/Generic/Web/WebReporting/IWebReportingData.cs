/*
 * Equipment id, equipment name and shift names; ShiftNames alone lacks a DataMember attribute.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    public interface IWebReportingData
    {
        [DataMember]
        int EquipmentId { get; set; }

        [DataMember]
        string EquipmentName { get; set; }

        string ShiftNames { get; set; }
    }
}
