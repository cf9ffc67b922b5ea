/*
 * Records a snapshot of one DxServiceId at TimeStamp, with notes, the service name, a UserHistId
 * and the first and last name stored with it.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class DxServiceSnapshot
	{
		public int DxServiceSnapshotId { get; set; }
		public int DxServiceId { get; set; }
		public DateTimeOffset TimeStamp { get; set; }
		public string Notes { get; set; }
		public int UserHistId { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string DXServiceName { get; set; }
	}
}
