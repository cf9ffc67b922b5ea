/*
 * One queued integration item with its type, flow, item text and a count of processing attempts.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class IntegrationQueue
    {
		public int IntegrationQueueId { get; set; }
		public string Type { get; set; }
		public string Flow { get; set; }
		public string Item { get; set; }
		public int ProcessAttempts { get; set; }
	}
}
