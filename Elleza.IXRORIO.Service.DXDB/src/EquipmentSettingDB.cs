/*
 * Serves the per-equipment settings from the EquipmentSetting cache, loading the whole table from
 * the "SQLLiteDB" database on a cache miss and caching it. Lookups filter that list in memory. A
 * sync replaces every row in one transaction and then clears the cache, so the next read reloads
 * the new rows from the table.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core.Interfaces;
using Elleza.IXRORIO.Service.DXDB.Entities;

namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// The per-equipment settings of the EquipmentSetting table, read through the EquipmentSetting cache.
    /// </summary>
    public class EquipmentSettingDB
    {
        private readonly string m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;

        /// <summary>
        /// Creates any missing schema tables first; the caller owns and disposes the open
        /// connection.
        /// </summary>
        private SQLiteConnection GetOpenConnection()
        {
            DXDBSchema.CreateMissingTables(m_connectionString);
            var connection = new SQLiteConnection(m_connectionString);
            EquipmentDB.RetryAction(connection.Open, "GetOpenConnection");
            return connection;
        }

        public List<EquipmentSetting> GetAllEquipmentSettings()
        {
            // A null list means the cache is not loaded yet; a cached empty list is returned as it
            // is, with no query.
            var lstSettings = DataCache.GetList<EquipmentSetting>(DataCache.CachedType.EquipmentSetting);
            if (lstSettings != null)
                return lstSettings;

            using (var connection = GetOpenConnection())
            {
                lstSettings = connection.Query<EquipmentSetting>("SELECT * FROM [EquipmentSetting]").ToList();
                DataCache.UpdateList(DataCache.CachedType.EquipmentSetting, lstSettings);
                return lstSettings;
            }
        }

        /// <summary>
        /// The equipment's setting of that name, null when it has none.
        /// </summary>
        public IEquipmentSetting GetEquipmentSettingByEquipmentAndSettingValue(int p_equipmentId, string p_settingName)
        {
            // The setting name is compared with ==, so case-sensitively; if an equipment has the
            // name twice, the first row in list order wins.
            return GetAllEquipmentSettings().FirstOrDefault(x => x.equipmentId == p_equipmentId && x.settingName == p_settingName);
        }

        /// <summary>
        /// Replaces all rows with the server's settings.
        /// </summary>
        public bool SyncEquipmentEquipmentSetting(List<EquipmentSetting> p_lstSettings)
        {
            using (var connection = GetOpenConnection())
            {
                var transaction = connection.BeginTransaction();
                try
                {
                    // The delete and all inserts share one transaction, so readers see either the
                    // old set or the new one; an empty list leaves the table empty.
                    connection.Execute("DELETE FROM [EquipmentSetting]", null, transaction);
                    foreach (var oSetting in p_lstSettings)
                    {
                        connection.Execute("INSERT INTO [EquipmentSetting] ([equipmentId], [settingName], [settingValue]) VALUES (@equipmentId, @settingName, @settingValue)", oSetting, transaction);
                    }
                    transaction.Commit();
                    // The cache is cleared only after the commit, so the next
                    // GetAllEquipmentSettings reloads the committed rows; on failure the cache and
                    // table keep the old settings.
                    DataCache.ClearCache(DataCache.CachedType.EquipmentSetting);
                    return true;
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    DXLogger.Exception(ex, "");
                    return false;
                }
            }
        }
    }
}
