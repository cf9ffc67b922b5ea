/*
 * Has the same shape as the device equipment record, but links the device to a list of equipment
 * group ids instead of single equipment ids.
 */
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class DeviceEquipmentGroupData
    {
        public int DXServiceId { get; set; }
        public string MACAddress { get; set; }
        public string AssigmentType { get; set; }
        public List<int> EquipmentGroupIds { get; set; }
        public int DeviceId { get; set; }
        public string DeviceDescription { get; set; }
        public int StatusId { get; set; }
    }
}
