/*
 * Carries one equipment's connectivity status with the time it was recorded, mapped to the
 * CurrentEquipmentConnectivity table; Clone makes a shallow copy of all three values.
 */
using System;
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table( "CurrentEquipmentConnectivity" )]
    public class CurrentEquipmentConnectivity : ICloneable
    {
        public int equipmentId { get; set; }

        public DateTime timeStamp { get; set; }

        public int connectivityStatus { get; set; }

        public Object Clone()
        {
            return MemberwiseClone();
        }
    }
}
