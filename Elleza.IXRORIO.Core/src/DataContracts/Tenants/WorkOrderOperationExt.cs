/*
 * Data contract linking a work order operation id to an external id and an integration type
 * string.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	[DataContract]
	public class WorkOrderOperationExt
	{
		[DataMember]
		public int WorkOrderOperationId { get; set; }
		[DataMember]
		public string ExternalId { get; set; }
		[DataMember]
		public string IntegrationType { get; set; }
	}
}
