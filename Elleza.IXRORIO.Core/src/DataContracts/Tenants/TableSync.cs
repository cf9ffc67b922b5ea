/*
 * Record linking a table name and a service id to a row-version byte array.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class TableSync
	{
		public int TableSyncId { get; set; }
		public int DxServiceId { get; set; }
		public string TableName { get; set; }
		public byte[] RowVersion { get; set; }
	}
}
