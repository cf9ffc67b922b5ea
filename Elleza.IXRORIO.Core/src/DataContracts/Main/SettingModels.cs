/*
 * Four plain records for settings: per-account binary settings, global text settings, global
 * binary settings, and an active download keyed by account, MAC address and time.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Main
{
    public class AccountBinarySetting
    {
        public int AccountBinarySettingId { get; set; }
        public int AccountId { get; set; }
        public string SettingName { get; set; }
        /// <summary>
        /// The setter stores the array reference as given, so later changes to that array show
        /// through this property.
        /// </summary>
        public byte[] SettingValue { get; set; }
    }

    public class ActiveDownload
    {
        public int AccountId { get; set; }
        public byte DownloadType { get; set; }
        public string MACAddress { get; set; }
        public System.DateTimeOffset Timestamp { get; set; }
    }

    public class GlobalSetting
    {
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
    }

    public class GlobalBinarySetting
    {
        public int BinarySettingId { get; set; }
        public string BinarySettingName { get; set; }
        public byte[] BinarySettingValue { get; set; }
    }
}
