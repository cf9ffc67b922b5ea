/*
 * Holds an equipment id and three command strings for flash, message and alarm; Clone returns a
 * shallow copy.
 */
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    public class EquipmentCommand : ICloneable
    {
        public int equipmentId { get; set; }
        public string commandFlash { get; set; }
        public string commandMessage { get; set; }
        public string commandAlarm { get; set; }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
