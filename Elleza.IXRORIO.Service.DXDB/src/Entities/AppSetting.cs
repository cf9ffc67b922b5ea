using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    /// <summary>
    /// Key-value rows of the AppSetting table, looked up by the appSetting name through ISettingDB.
    /// </summary>
    [Table("AppSetting")]
    public class AppSetting
    {
        [Key]
        public long appSettingId { set; get; }
        public string appSetting { set; get; }
        public string appSettingValue { set; get; }

        public override bool Equals(object obj)
        {
            var item = obj as AppSetting;

            if (item == null)
            {
                return false;
            }

            return (item.appSettingId == this.appSettingId
                    && item.appSetting == this.appSetting
                    && item.appSettingValue == this.appSettingValue);
        }

        public override int GetHashCode()
        {
            // A null appSetting or appSettingValue contributes zero to the hash, so a
            // setting with a null value can still be hashed.
            return appSettingId.GetHashCode() ^
                   (appSetting?.GetHashCode() ?? 0) ^
                   (appSettingValue?.GetHashCode() ?? 0);
        }
    }
}
