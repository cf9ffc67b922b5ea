/*
 * Keeps one alarm string per equipment in the ActiveAlarms table of the "SQLLiteDB" database. Each
 * method opens its own connection and disposes it at the end. SetAlarms replaces one equipment's
 * row and then queues the given events for upload. SyncActiveAlarms replaces the whole table in
 * one transaction and reports success as a bool instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;

namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// The active alarms of each equipment (table ActiveAlarms, one row per equipment holding its alarm string).
    /// </summary>
    public class AlarmDB
    {
        private readonly string m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;

        /// <summary>
        /// Makes sure the schema's tables exist before opening, so a fresh database file works on
        /// first use; the caller owns and disposes the returned open connection.
        /// </summary>
        private SQLiteConnection GetOpenConnection()
        {
            DXDBSchema.CreateMissingTables(m_connectionString);
            var connection = new SQLiteConnection(m_connectionString);
            EquipmentDB.RetryAction(connection.Open, "GetOpenConnection");
            return connection;
        }

        /// <summary>
        /// The alarm string of the equipment, empty when it has none.
        /// </summary>
        public string GetAlarms(int p_equipmentId)
        {
            using (var connection = GetOpenConnection())
            {
                // With no row for the equipment, FirstOrDefault gives null and the caller gets
                // string.Empty, so "no alarms" and "never stored" read the same.
                return connection.Query<string>("SELECT [alarms] FROM [ActiveAlarms] WHERE [equipmentId] = @equipmentId", new { equipmentId = p_equipmentId }).FirstOrDefault() ?? string.Empty;
            }
        }

        /// <summary>
        /// Stores the equipment's alarm string and queues the alarm events for upload.
        /// </summary>
        public void SetAlarms(int p_equipmentId, string p_alarms, List<AlarmStatusEvent> p_lstAlarmsToUpload)
        {
            using (var connection = GetOpenConnection())
            {
                // Delete-then-insert in one transaction keeps the row count per equipment at one;
                // committing both together means a reader never sees the equipment with no row
                // between the two statements.
                var transaction = connection.BeginTransaction();
                connection.Execute("DELETE FROM [ActiveAlarms] WHERE [equipmentId] = @equipmentId", new { equipmentId = p_equipmentId }, transaction);
                connection.Execute("INSERT INTO [ActiveAlarms] ([equipmentId], [alarms]) VALUES (@equipmentId, @alarms)", new { equipmentId = p_equipmentId, alarms = p_alarms }, transaction);
                transaction.Commit();
            }

            // Queuing runs only after the commit, so an exception while storing queues no events;
            // a null list counts as empty.
            foreach (var oAlarm in p_lstAlarmsToUpload ?? new List<AlarmStatusEvent>())
            {
                UploadQueueHelper.InsertRequest(oAlarm);
            }
        }

        /// <summary>
        /// Replaces all rows with the server's active alarms.
        /// </summary>
        public bool SyncActiveAlarms(List<ActiveAlarms> p_lstActiveAlarms)
        {
            using (var connection = GetOpenConnection())
            {
                var transaction = connection.BeginTransaction();
                try
                {
                    // Dapper binds each ActiveAlarms item's properties by name to @equipmentId and
                    // @alarms; an empty list leaves the table empty and still returns true.
                    connection.Execute("DELETE FROM [ActiveAlarms]", null, transaction);
                    foreach (var oAlarm in p_lstActiveAlarms)
                    {
                        connection.Execute("INSERT INTO [ActiveAlarms] ([equipmentId], [alarms]) VALUES (@equipmentId, @alarms)", oAlarm, transaction);
                    }
                    transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    // Any failure, including a null list making the foreach throw, rolls back so
                    // the old rows stay, and is logged and reported as false rather than thrown.
                    transaction.Rollback();
                    DXLogger.Exception(ex, "");
                    return false;
                }
            }
        }
    }
}
