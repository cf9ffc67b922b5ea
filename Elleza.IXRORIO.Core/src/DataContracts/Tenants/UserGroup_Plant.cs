/*
 * Links one user group to one plant by id, with its own row id and a byte status.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class UserGroup_Plant
    {
        public int userGroupPlantId { get; set; }
        public int userGroupId { get; set; }
        public int plantId { get; set; }
        public byte statusId { get; set; }
    }
}
