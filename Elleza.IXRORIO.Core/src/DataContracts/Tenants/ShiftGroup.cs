/*
 * Holds one shift group of a plant, with two separate name fields, and sorts groups by
 * ShiftGroupName.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class ShiftGroup : ISerializedContainer, IBaseContainer, IComparable
    {
        public int ShiftGroupId { get; set; }
        public int PlantId { get; set; }
        public string ShiftGroupName { get; set; }
        public byte StatusId { get; set; }
        public string ShiftGroupNameOnly { get; set; }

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
        /// Sorting uses ShiftGroupName, not ShiftGroupNameOnly, with culture-sensitive rules and
        /// nulls first. A null or non-ShiftGroup argument throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            ShiftGroup o = (ShiftGroup)obj;
            return string.Compare(ShiftGroupName, o.ShiftGroupName);
        }
    }
}
