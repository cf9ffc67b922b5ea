/*
 * Lists app section ids for one user group; the list starts as null.
 */
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class UserGroupAppSections
    {
        public int UserGroupId { get; set; }
        public List<int> AppSections { get; set; }
    }
}
