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
            // Throws NullReferenceException when appSetting or appSettingValue is null, so a
            // setting with a null value cannot be hashed.
            return appSettingId.GetHashCode() ^
                   appSetting.GetHashCode() ^
                   appSettingValue.GetHashCode();
        }
    }
}
