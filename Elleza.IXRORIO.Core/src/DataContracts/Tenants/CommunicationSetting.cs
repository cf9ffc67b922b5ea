/*
 * One named string setting value tied to a CommunicationId and tagged with a version string.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class CommunicationSetting
    {
        public int CommunicationSettingId { get; set; }
        public int CommunicationId { get; set; }
        public string Version { get; set; }
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
    }
}
