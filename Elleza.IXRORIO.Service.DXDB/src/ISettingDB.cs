/*
 * Declares access to AppSetting rows: read all, by key, or as a typed value with a default
 * fallback; update by key or by instance; sync a list.
 */
using Elleza.IXRORIO.Service.DXDB.Entities;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXDB
{
    public interface ISettingDB
    {
        List<AppSetting> GetAllSettings();
        T GetSettingValue<T>(string key, T defaultValue = default(T));
        bool UpdateSetting(string key, object value);
        bool UpdateSetting(AppSetting instance);
        AppSetting GetSettingByKey(string key);
        void SyncSettings(List<AppSetting> settings);
    }
}
