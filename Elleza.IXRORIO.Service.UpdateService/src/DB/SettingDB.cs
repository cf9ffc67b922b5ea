/*
 * Reads and writes name/value rows in the AppSetting table of a SQLite database, and counts rows
 * in its UploadQueue table. Each public method opens its own connection from the stored connection
 * string and disposes it before returning, so no connection is shared between calls.
 * GetSettingValue and UpdateSetting both go through GetSettingByKey. That method turns a missing
 * row into an unsaved instance with id 0, which UpdateSetting then inserts as a new row.
 */
using Dapper;
using Elleza.DX.Common.Logging;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace Elleza.IXRORIO.Service.UpdateService.DB
{
    public class SettingDB
    {
        private readonly string m_connectionString;

        /// <summary>
        /// Setting names that the update worker reads and writes.
        /// </summary>
        public const string DownloadedPath = "DxService.Latest.DownloadedPath";
        public const string DownloadedAndAvailable = "DxService.Latest.DownloadedAndAvailable";
        public const string DXServiceRestart = "DxService.DXServiceRestart";
        public const string DXUpdateServiceRestart = "DxService.UpdateServiceRestart";
        public SettingDB(string connectionString)
        {
            m_connectionString = connectionString;
        }

        /// <summary>
        /// Returns a connection that is already open; the caller owns it and must dispose it.
        /// </summary>
        private Devart.Data.SQLite.SQLiteConnection GetOpenConnection()
        {
            Devart.Data.SQLite.SQLiteConnection conn = new Devart.Data.SQLite.SQLiteConnection(m_connectionString);

            conn.Open(); // Open the Sqlite Connection

            return conn;
        }

        public List<AppSetting> GetAllSettings()
        {
            using (Devart.Data.SQLite.SQLiteConnection conn = this.GetOpenConnection())
            {
                return conn.Query<AppSetting>("SELECT * FROM [AppSetting]").ToList();
            }
        }

        /// <summary>
        /// Gets the value stored in settings.
        /// </summary>
        /// <typeparam name="T">The expected type of the value.</typeparam>
        /// <param name="key">The key representing the setting.</param>
        /// <param name="defaultValue">The default value to return if the setting value cannot be found, or is null.</param>
        /// <returns></returns>
        public virtual T GetSettingValue<T>(string key, T defaultValue = default)
        {
            if (string.IsNullOrEmpty(key))
            {
                return defaultValue;
            }

            // Never null: a missing row comes back with no value, so it yields defaultValue.
            var setting = GetSettingByKey(key);
            if (!string.IsNullOrEmpty(setting.AppSettingValue))
            {
                // Converts with the invariant culture, so "True" becomes true when T is bool. Text
                // that cannot be converted to T throws rather than returning the default.
                return (T)Convert.ChangeType(setting.AppSettingValue, typeof(T), CultureInfo.InvariantCulture);
            }

            return defaultValue;
        }

        /// <summary>
        /// Updates the setting for the name specified with the value. If no setting with that name is found it is created.
        /// </summary>
        /// <param name="key">The name of the value</param>
        /// <param name="value">The value of the setting</param>
        /// <returns>Returns true when update is succesful</returns>
        public bool UpdateSetting(string key, object value)
        {
            var setting = GetSettingByKey(key);
            // A null value throws here, before any database call. The value false is stored as
            // "False", which GetSettingValue<bool> reads back as false.
            setting.AppSettingValue = value.ToString();

            return UpdateSetting(setting);
        }

        public bool UpdateSetting(AppSetting instance)
        {
            try
            {
                using (Devart.Data.SQLite.SQLiteConnection conn = this.GetOpenConnection())
                {
                    // Id 0 means GetSettingByKey found no row, so a new row is inserted. Otherwise
                    // the update matches by name, not by id, and so changes every row with that
                    // name.
                    if (instance.AppSettingId == 0)
                    {
                        string sQuery = @"insert into AppSetting (appSetting, AppSettingValue) values (@appSetting, @AppSettingValue)";
                        conn.Execute(sQuery, new { appSetting = instance.appSetting, AppSettingValue = instance.AppSettingValue });

                        return true;
                    }
                    else
                    {
                        string sql = @"UPDATE [AppSetting] SET [AppSettingValue] = @AppSettingValue WHERE appSetting = @appSetting";
                        conn.Execute(sql, new { appSetting = instance.appSetting, AppSettingValue = instance.AppSettingValue });

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an error while opening the connection, is logged and
                // reported as false instead of being thrown.
                DXLogger.Exception(ex, "");
                return false;
            }
        }

        public AppSetting GetSettingByKey(string key)
        {
            using (Devart.Data.SQLite.SQLiteConnection conn = this.GetOpenConnection())
            {
                // SingleOrDefault throws if more than one row has this name.
                var setting = conn.Query<AppSetting>("SELECT * FROM [AppSetting] where [AppSetting] = @key", new { key = key }).SingleOrDefault();
                if (setting == null)
                {
                    setting = new AppSetting();
                    setting.appSetting = key;
                }

                return setting;
            }
        }

        public long GetPendingRequests()
        {
            using (Devart.Data.SQLite.SQLiteConnection conn = this.GetOpenConnection())
            {
                string query = @"SELECT count(*)  FROM [UploadQueue]";
                // Counts every row in UploadQueue, whatever its content.
                return conn.Query<long>(query).Single();
            }
        }
    }
}
