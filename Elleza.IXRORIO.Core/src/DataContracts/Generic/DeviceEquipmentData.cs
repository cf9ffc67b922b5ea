/*
 * Links one device, given by service id, MAC address and device id, to a list of equipment ids,
 * with an assignment type and a status id.
 */
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class DeviceEquipmentData
    {
        public int DXServiceId { get; set; }
        public string MACAddress { get; set; }
        public string AssigmentType { get; set; }
        public List<int> EquipmentIds { get; set; }
        public int DeviceId { get; set; }
        public string DeviceDescription { get; set; }
        public int StatusId { get; set; }
    }
}
