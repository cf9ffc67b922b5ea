/*
 * Answers which scheduled downtime is running now on an equipment and turns it into an equipment
 * status identifier, and replaces the local downtime tables with a list from the server. Reads go
 * through DataCache first and query SQLite only when the cache holds no list. The sync writes both
 * tables in one transaction and clears both cache entries only after the commit, so the next read
 * reloads the new rows. Every connection comes from GetOpenConnection, which creates any missing
 * tables and retries the open before handing the connection to a using block.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXDB.Entities;

namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// The scheduled downtimes and the equipment they apply to (tables ScheduledDowntime and
    /// ScheduledDowntime_Equipment, read through their caches). Their times are in the DX service's time zone.
    /// </summary>
    public class ScheduledDowntimeDB
    {
        /// <summary>
        /// Read when the instance is constructed; if the "SQLLiteDB" entry is absent, the indexer
        /// returns null and construction throws.
        /// </summary>
        private readonly string m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;

        private SQLiteConnection GetOpenConnection()
        {
            // Runs before every open, so the queries below find their tables even in a freshly
            // created database file.
            DXDBSchema.CreateMissingTables(m_connectionString);
            var connection = new SQLiteConnection(m_connectionString);
            // The open goes through EquipmentDB.RetryAction; the caller owns the returned
            // connection and disposes it in a using block.
            EquipmentDB.RetryAction(connection.Open, "GetOpenConnection");
            return connection;
        }

        public List<ScheduledDowntime> GetAllScheduledDowntimes()
        {
            // Dapper maps the selected columns onto ScheduledDowntime properties by name.
            return getList<ScheduledDowntime>(DataCache.CachedType.ScheduledDowntimeList, "SELECT * FROM [ScheduledDowntime]");
        }

        public List<ScheduledDowntime_Equipment> GetAllScheduledDowntimeEquipments()
        {
            return getList<ScheduledDowntime_Equipment>(DataCache.CachedType.ScheduledDowntimeEquipmentList, "SELECT * FROM [ScheduledDowntime_Equipment]");
        }

        /// <summary>
        /// The identifier (code) of the equipment status of the scheduled downtime running now on the equipment,
        /// "NA" when none runs.
        /// </summary>
        public string GetActiveScheduledDowntime(int p_equipmentId)
        {
            // Local time, compared directly with the stored times. The window includes its start
            // and excludes its end: a downtime from 08:00 to 09:00 is active at 08:00 and at
            // 08:59, not at 09:00.
            var dtNow = DateTime.Now;
            var lstDowntimeIds = GetAllScheduledDowntimeEquipments().Where(x => x.equipmentId == p_equipmentId).Select(x => x.scheduledDowntimeId).ToList();
            // When several downtimes of the equipment overlap now, the one with the earliest start
            // wins.
            var oActive = GetAllScheduledDowntimes().Where(x => lstDowntimeIds.Contains(x.scheduledDowntimeId) && x.startTime <= dtNow && dtNow < x.endTime).OrderBy(x => x.startTime).FirstOrDefault();
            if (oActive == null)
                return "NA";

            // A downtime whose status id is missing from the status list also yields "NA", the
            // same as no downtime.
            var oStatus = new EquipmentDB().GetAllStatuses().FirstOrDefault(x => x.equipmentStatusID == oActive.equipmentStatusId);
            return oStatus?.equipmentStatusIdentifier ?? "NA";
        }

        /// <summary>
        /// Replaces both tables with the server's scheduled downtimes in one transaction.
        /// </summary>
        public bool SyncScheduledDowntimesAndEquipments(List<ScheduledDowntime> p_lstDowntimes, List<ScheduledDowntime_Equipment> p_lstDowntimeEquipments)
        {
            using (var connection = GetOpenConnection())
            {
                // The deletes and all inserts share this transaction, so a failure leaves the
                // previous rows in place. Empty lists still run the deletes and leave both tables
                // empty.
                var transaction = connection.BeginTransaction();
                try
                {
                    connection.Execute("DELETE FROM [ScheduledDowntime]", null, transaction);
                    connection.Execute("DELETE FROM [ScheduledDowntime_Equipment]", null, transaction);
                    foreach (var oDowntime in p_lstDowntimes)
                    {
                        connection.Execute("INSERT INTO [ScheduledDowntime] ([scheduledDowntimeId], [equipmentStatusId], [startTime], [endTime], [description]) VALUES (@scheduledDowntimeId, @equipmentStatusId, @startTime, @endTime, @description)", oDowntime, transaction);
                    }
                    foreach (var oLink in p_lstDowntimeEquipments)
                    {
                        connection.Execute("INSERT INTO [ScheduledDowntime_Equipment] ([scheduledDowntimeId], [equipmentId]) VALUES (@scheduledDowntimeId, @equipmentId)", oLink, transaction);
                    }
                    transaction.Commit();
                    // Cleared only after the commit; on failure the caches keep the old lists,
                    // which still match the rolled-back tables.
                    DataCache.ClearCache(DataCache.CachedType.ScheduledDowntimeList);
                    DataCache.ClearCache(DataCache.CachedType.ScheduledDowntimeEquipmentList);
                    return true;
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown; callers learn of the failure only
                    // from the false result.
                    transaction.Rollback();
                    DXLogger.Exception(ex, "");
                    return false;
                }
            }
        }

        private List<T> getList<T>(DataCache.CachedType p_cachedType, string p_sql)
        {
            // A null result means the list is not cached; an empty cached list counts as loaded
            // and is returned without a query.
            var lstItems = DataCache.GetList<T>(p_cachedType);
            if (lstItems != null)
                return lstItems;

            using (var connection = GetOpenConnection())
            {
                lstItems = connection.Query<T>(p_sql).ToList();
                DataCache.UpdateList(p_cachedType, lstItems);
                return lstItems;
            }
        }
    }
}
