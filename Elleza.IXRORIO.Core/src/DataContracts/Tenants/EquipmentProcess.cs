/*
 * Describes a named process on an equipment. Processes can be sorted by name through IComparable.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class EquipmentProcess : Generic.ISerializedContainer, Generic.IBaseContainer, IComparable
    {
        public int equipmentProcessId { get; set; }
        public int equipmentId { get; set; }
        public string processName { get; set; }
        public byte statusId { get; set; }

        public bool IsValid()
        {
            throw new NotImplementedException();
        }

        public Generic.IBaseContainer Copy()
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The cast throws if obj is not an EquipmentProcess, so only lists holding this type alone
        /// should be sorted.
        /// </summary>
        public int CompareTo(object obj)
        {
            EquipmentProcess l_otherObj = (EquipmentProcess)obj;
            // Uses culture-aware string.Compare, where a null name sorts before any name. For
            // example, "Drill" against "Lathe" gives a negative result.
            return string.Compare(processName, l_otherObj.processName);
        }
    }
}
