/*
 * Holds one user group: its type id, name, an isActiveDirectorySync flag and a status id.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class UserGroup
    {
        public int UserGroupId { get; set; }
        public int UserGroupTypeId { get; set; }
        public string UserGroupName { get; set; }
        public bool isActiveDirectorySync { get; set; }
        public int StatusId { get; set; }
    }
}
