/*
 * Row of the CurrentCustomCommand table with value equality over all five fields, so it can be
 * compared or used as a dictionary or set key; Clone gives a shallow copy.
 */
using System;
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("CurrentCustomCommand")]
    public class CurrentCustomCommand : ICloneable
    {
        public int equipmentId { get; set; }
        public int customCommandId { get; set; }
        public DateTime timeStamp { get; set; }
        public string notes { get; set; }
        public Boolean active { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is CurrentCustomCommand other)) return false;
            // DateTime equality compares ticks only, so two stamps with the same ticks but
            // different Kind still count as equal.
            return other.equipmentId == equipmentId
                && other.customCommandId == customCommandId
                && other.timeStamp == timeStamp
                && other.notes == notes
                && other.active == active;
        }
        public override int GetHashCode()
        {
            // XOR of every field's hash; any two instances that Equals treats as equal get the
            // same value, and a null notes contributes 0.
            return (equipmentId.GetHashCode()
                ^ customCommandId.GetHashCode()
                ^ timeStamp.GetHashCode()
                ^ (notes?.GetHashCode() ?? 0)
                ^ active.GetHashCode());
        }

        public override string ToString()
        {
            return $"equipmentID:{equipmentId} customCommandId:{customCommandId} timeStamp:{timeStamp} notes:{notes} active:{active}";
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
