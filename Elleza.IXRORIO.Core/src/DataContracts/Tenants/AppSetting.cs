/*
 * Holds one app setting as an id, a resource key and a string value.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class AppSetting
    {
        public int AppSettingId { get; set; }
        public string AppSettingResourceKey { get; set; }
        public string AppSettingValue { get; set; }
    }
}
