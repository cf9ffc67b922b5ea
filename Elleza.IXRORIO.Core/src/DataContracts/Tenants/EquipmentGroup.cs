/*
 * Holds one equipment group, with an optional parent group id and an ordinal, and sorts groups by
 * name through CompareTo.
 */
using System;
using Elleza.IXRORIO.Core.DataContracts.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class EquipmentGroup : ISerializedContainer, IBaseContainer, IComparable
    {
        public int EquipmentGroupId { get; set; }
        public int PlantId { get; set; }
        public int StatusId { get; set; }
        public string EquipmentGroupName { get; set; }
        public short Ordinal { get; set; }
        public int? ParentGroupId { get; set; }

        public bool IsValid()
        {
            throw new NotImplementedException();
        }

        public IBaseContainer Copy()
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Compares EquipmentGroupName with culture-sensitive rules, with nulls first. A
        /// non-EquipmentGroup argument throws InvalidCastException, and null throws
        /// NullReferenceException.
        /// </summary>
        public int CompareTo(object obj)
        {
            EquipmentGroup o = (EquipmentGroup)obj;
            return string.Compare(EquipmentGroupName, o.EquipmentGroupName);
        }
    }
}
