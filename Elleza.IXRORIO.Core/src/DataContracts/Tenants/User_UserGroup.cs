/*
 * Join record pairing one user id with one user group id.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class User_UserGroup
	{
		public int UserUserGroupId { get; set; }
		public int UserGroupId { get; set; }
		public int UserId { get; set; }
	}
}
