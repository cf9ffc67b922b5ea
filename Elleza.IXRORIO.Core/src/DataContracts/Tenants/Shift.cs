/*
 * Holds one shift within a shift group, with a byte status, and sorts shifts by ShiftName through
 * CompareTo.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class Shift : ISerializedContainer, IBaseContainer, IComparable
    {
        public int ShiftId { get; set; }
        public int ShiftGroupId { get; set; }
        public string ShiftName { get; set; }
        public byte StatusId { get; set; }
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
        /// Culture-sensitive name comparison in which null names come first. The argument must be a
        /// non-null Shift, or the cast or the member access throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            Shift o = (Shift)obj;
            return string.Compare(ShiftName, o.ShiftName);
        }
    }
}
