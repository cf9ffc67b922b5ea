/*
 * Defines two plain mutable records keyed by MAC address: Device holds service, user, assignment
 * type and update time, and Device_Equipment links a MAC address to one equipment id. Both offer a
 * shallow Clone; only Device_Equipment has value equality and a text form.
 */
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    public class Device : ICloneable
    {
        public int DXServiceId { get; set; }
        public string MACAddress { get; set; }
        public int userId { get; set; }
        public string assignmentType { get; set; }
        public DateTime updateTime { get; set; }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    public class Device_Equipment : ICloneable
    {
        public string MACAddress { get; set; }
        public int equipmentId { get; set; }

        /// <summary>
        /// Matches on MACAddress and equipmentId with ordinal, case-sensitive string comparison, so
        /// the same address in upper and lower case counts as different.
        /// </summary>
        public override bool Equals( object obj )
        {
            var a = obj as Device_Equipment;
            if ( a != null )
            {
                return (a.MACAddress == this.MACAddress &&
                   a.equipmentId == this.equipmentId);                   
            }
            return false;            
        }

        public override int GetHashCode()
        {
            // A null MACAddress hashes as 0.
            return ((MACAddress?.GetHashCode() ?? 0) ^ equipmentId.GetHashCode());
        }

        public override string ToString()
        {
            return "MACAddress:" + MACAddress +
                   " equipmentId:" + equipmentId.ToString();
        }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
