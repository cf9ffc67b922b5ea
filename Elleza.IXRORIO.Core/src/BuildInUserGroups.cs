/*
 * Fixed IDs 1 to 3; a default zero matches none of the three.
 */
namespace Elleza.IXRORIO.Core
{
    public enum BuildInUserGroups
    {
        Administrator = 1,
        All_Employees = 2,
        ODI_Users = 3
    }
}
