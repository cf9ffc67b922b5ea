/*
 * Stores one filter string of a given filter type for a user id.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class UserFilter
	{
		public int UserFilterId { get; set; }
		public int UserId { get; set; }
		public string FilterType { get; set; }
		public string Filter { get; set; }
	}
}
