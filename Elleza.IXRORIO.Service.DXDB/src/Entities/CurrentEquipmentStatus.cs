/*
 * Holds one row of the CurrentEquipmentStatus table, mapped through the Dapper Table attribute,
 * with no Key attribute on any property.
 */
using Dapper;
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("CurrentEquipmentStatus")]
    public class CurrentEquipmentStatus : ICloneable
    {
        public int equipmentID { set; get; }
        public int equipmentStatusTypeID { set; get; }
        public int equipmentStatusID { set; get; }
        public DateTime timeStamp { set; get; }
        public string notes { set; get; }
        public int currentlyActive { set; get; }
        public int operationTypeId { set; get; }
        public int userId { set; get; }
        public DateTime? modifyCurrentStopDatetime { set; get; }

        /// <summary>
        /// Every property is a value type or an immutable string, so this shallow copy shares
        /// nothing changeable with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
