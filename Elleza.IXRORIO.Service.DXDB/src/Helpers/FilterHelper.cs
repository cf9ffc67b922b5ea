/*
 * Filters a user list down to users whose UserTypeId is 2. When a non-empty membership list is
 * given, it also keeps only users whose UserId appears in that list.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    public static class FilterHelper
    {
        /// <summary>
        /// A null user list yields a new empty list. A null or empty membership list turns off the
        /// membership filter rather than removing every user. For example, users {1,2,3}, all of
        /// type 2, with memberships for user 2 only, give {2}.
        /// </summary>
        public static List<User> ApplyFilterToUserAndUserGroups(List<User> p_lstFinal,
          List<User_UserGroup> p_lstUserUserGroups)
        {
            if (p_lstFinal == null)
            {
                return new List<User>();
            }

            if (p_lstUserUserGroups != null && p_lstUserUserGroups.Count > 0)
            {
                p_lstFinal = p_lstFinal.Where(x => p_lstUserUserGroups.Any(y => y.UserId == x.UserId) &&
                        x.UserTypeId == 2).ToList();
            }
            else
            {
                p_lstFinal = p_lstFinal.Where(x => x.UserTypeId == 2).ToList();
            }

            return p_lstFinal;
        }
    }
}
