/*
 * Holds one report group, tied to a category id and typed by a byte, and sorts report groups by
 * ReportGroupName.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class ReportGroup : ISerializedContainer, IBaseContainer, IComparable
    {
        public int ReportGroupId { get; set; }
        public string ReportGroupName { get; set; }
        public int ReportGroupCategoryId { get; set; }
        public byte ReportGroupType { get; set; }

        /// <summary>
        /// Nested enum. ReportGroupType stores a byte, so it needs a cast before it can be compared
        /// with User (1) or Manage (2).
        /// </summary>
        public enum ReportGroupsType {
            User = 1,
            Manage = 2
        }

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
        /// Compares names with culture-sensitive rules, with nulls first; the argument must be a
        /// non-null ReportGroup.
        /// </summary>
        public int CompareTo(object obj)
        {
            ReportGroup o = (ReportGroup)obj;
            return string.Compare(ReportGroupName, o.ReportGroupName);
        }
    }
}
