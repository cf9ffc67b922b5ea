/*
 * Holds one alarm on an equipment item: its code, description and type, as plain settable
 * properties.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class ActiveAlarms
    { 
        public int EquipmentId { get; set; } 
        public string AlarmCode { get; set; } 
        public string AlarmDescription { get; set; } 
        public string AlarmType { get; set; }
    }
}
