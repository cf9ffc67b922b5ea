/*
 * Key, value and type strings for one setting, tied to an account by AccountId.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Main
{
    public class ExternalSetting
    {
        public int ExternalSettingId { get; set; }
        public int AccountId { get; set; }
        public string SettingKey { get; set; }
        public string SettingValue { get; set; }
        public string SettingType { get; set; }
    }
}
