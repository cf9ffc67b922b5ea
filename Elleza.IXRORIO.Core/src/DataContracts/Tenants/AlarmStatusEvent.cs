/*
 * Holds an alarm event for one equipment, with the part number, work order, alarm code,
 * description and type. Its EventType always reports AlarmStatusEvent.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class AlarmStatusEvent : ADxEvent
    {
        public int EquipmentId { get; set; }
        public int EquipmentHistId { get; set; }
        public int PartNumberHistId { get; set; }
        public string PartNumber { get; set; }
        public int WorkOrderHistId { get; set; }
        public string WorkOrderNumber { get; set; }
        public int StatusAction { get; set; }
        public string AlarmCode { get; set; }
        public string AlarmDescription { get; set; }
        public string AlarmType { get; set; }
        /// <summary>
        /// A fixed value, so serializers tell alarms apart by the concrete type.
        /// </summary>
        public override DxEventType EventType
        {
            get
            {
                return DxEventType.AlarmStatusEvent;
            }
        }

    }

}
