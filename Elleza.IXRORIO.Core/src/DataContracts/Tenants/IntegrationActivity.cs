/*
 * Logs one integration activity: its time, the integration and version involved, and a free-text
 * type and detail.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class IntegrationActivity
    {
		public int IntegrationAcitvityId { get; set; }
		public System.DateTimeOffset TimeStamp { get; set; }
		public string SupportedIntegration { get; set; }
		public string Version { get; set; }
		public string ActivityType { get; set; }
		public string ActivityDetail { get; set; }

	}
}
