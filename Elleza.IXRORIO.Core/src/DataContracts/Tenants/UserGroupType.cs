/*
 * Two small lookup records, each pairing an integer id with a name resource key string.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class UserGroupType
    {
        public int UserGroupTypeId { get; set; }
        public string UserGroupTypeNameResourceKey { get; set; }
    }
    public class UserType
    { public int UserTypeId { get; set; } public string UserTypeNameResourceKey { get; set; } }
}
