/*
 * Links one equipment id to one card id as a row of the Equipment_ODIEquipmentCardLayout table,
 * with a shallow Clone.
 */
using System;
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("Equipment_ODIEquipmentCardLayout")]
    public class Equipment_ODIEquipmentCardLayout : ICloneable
    {
        public int equipmentId { get; set; }
        public int cardId { get; set; }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
