/*
 * Row type for the AppSetting table, mapped by Dapper with AppSettingId as its key. Equality and
 * hash both use all three fields, so two instances are equal only when id, name and value all
 * match.
 */
using Dapper;

namespace Elleza.IXRORIO.Service.UpdateService.DB
{
    [Table("AppSetting")]
    public class AppSetting
    {
        [Key]
        public long AppSettingId { get; set; }
        public string appSetting { get; set; }
        public string AppSettingValue { get; set; }

        public override bool Equals(object obj)
        {
            if (obj is AppSetting other)
            {
                return AppSettingId == other.AppSettingId && appSetting == other.appSetting && AppSettingValue == other.AppSettingValue;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return AppSettingId.GetHashCode() ^ (appSetting?.GetHashCode() ?? 0) ^ (AppSettingValue?.GetHashCode() ?? 0);
        }
    }
}
