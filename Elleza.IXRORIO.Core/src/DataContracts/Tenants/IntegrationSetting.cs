/*
 * One named string setting for an integration, scoped by Type and Version.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class IntegrationSetting
	{
		public int IntegrationSettingId { get; set; }
		public string Type { get; set; }
		public string Version { get; set; }
		public string SettingName { get; set; }
		public string SettingValue { get; set; }
	}
}
