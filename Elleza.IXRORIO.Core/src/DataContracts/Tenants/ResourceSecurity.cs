/*
 * Ties a user group to a plant and a service host, with their names for display.
 */
using Elleza.IXRORIO.Core;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class ResourceSecurity
    {
        public int userGroupId { get; set; }
        public int plantId { get; set; }
        public int dxServiceId { get; set; }
        public string plantName { get; set; }
        public string dxServiceHostName { get; set; }
    }
}
