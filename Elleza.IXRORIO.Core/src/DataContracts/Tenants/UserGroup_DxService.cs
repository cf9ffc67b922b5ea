/*
 * Links one user group to one service by id, with its own row id and a byte status.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class UserGroup_DxService
    {
        public int userGroupDxServiceId { get; set; }
        public int userGroupId { get; set; }
        public int dxServiceId { get; set; }
        public byte statusId { get; set; }
    }
}
