/*
 * Carries one field value for one equipment as an ADxEvent that reports
 * DxEventType.TMACCurrentStatus, keyed by a TMACField id.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class TMACCurrentStatus : ADxEvent
    {
        public int TMACCurrentStatusId { get; set; }
        public int TMACFieldId { get; set; }
        public int equipmentId { get; set; }
        public string value { get; set; }

        public override DxEventType EventType => DxEventType.TMACCurrentStatus;
    }
}
