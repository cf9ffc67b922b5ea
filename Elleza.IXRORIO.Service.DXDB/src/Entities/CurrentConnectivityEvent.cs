/*
 * Row of the CurrentEquipmentConnectivity table; Clone returns a shallow member-by-member copy,
 * which fully detaches these value-type fields.
 */
using System;
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("CurrentEquipmentConnectivity")]
    public class CurrentConnectivityEvent : ICloneable
    {
        public int equipmentId { get; set; }
        public int connectivityType { get; set; }
        public DateTime timeStamp { get; set; }
        public int currentlyActive { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
