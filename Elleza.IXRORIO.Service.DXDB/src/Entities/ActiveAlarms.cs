/*
 * Plain record for one row of an ActiveAlarms table, pairing an equipment id with its alarms text;
 * equality and hashing use both fields, so two instances match only when id and alarms text are
 * equal, compared ordinally.
 */
using System;
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("ActiveAlarms")]
    public class ActiveAlarms : ICloneable
    {
        public int equipmentId { get; set; }
        public string alarms { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is ActiveAlarms other)) return false;
            return other.equipmentId == equipmentId
                && other.alarms == alarms;
        }
        public override int GetHashCode()
        {
            // XOR of both hashes keeps equal objects at equal hashes; a null alarms value adds 0.
            return (equipmentId.GetHashCode()
                ^ (alarms?.GetHashCode() ?? 0));
        }

        public override string ToString()
        {
            return $"EquipmentId:{equipmentId} Alarms:{alarms}";
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
