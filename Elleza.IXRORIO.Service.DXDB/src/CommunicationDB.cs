/*
 * Keeps the local SQLite tables Communication, EquipmentCommunication and
 * EquipmentCommunicationSetting in step with lists supplied by the caller, and reads the settings
 * for one equipment by role and type. Every public method opens its own connection through
 * GetOpenConnection and disposes it when done. GetOpenConnection runs
 * DXDBSchema.CreateMissingTables and then opens the connection with RetryAction. Each write runs
 * inside one transaction. On success the transaction is committed; on any exception it is rolled
 * back, the error is logged through DXLogger and the method returns false. The three Sync methods
 * share one shape: first they replace incoming rows that differ from the local ones, then they
 * delete local rows whose ids are missing from the incoming list.
 */
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;

namespace Elleza.IXRORIO.Service.DXDB
{
    public class CommunicationDB
    {
        /// <summary>
        /// Connection string from the SQLLiteDB entry of the application configuration. If that
        /// entry is missing, ConnectionStrings returns null and construction fails with a
        /// NullReferenceException.
        /// </summary>
        private readonly string m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
        public CommunicationDB()
        {
            m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
        }

        /// <summary>
        /// Returns the settings rows linked to equipmentId through EquipmentCommunication whose
        /// parent Communication has the given role and type. It uses implicit inner joins, so an
        /// equipment with no matching link yields an empty list.
        /// </summary>
        public List<EquipmentCommunicationSetting> GetEquipmentCommunicationSettings(string role, string type, int equipmentId)
        {
            using (var connection = GetOpenConnection())
            {
                var sql = "select ecs.* from Communication c, EquipmentCommunication ec, EquipmentCommunicationSetting ecs ";
                sql += "where c.communicationRole = @role and c.communicationType = @type ";
                sql += "and ec.communicationId = c.communicationId ";
                // equipmentId goes into the SQL text as its string form, not as a bound parameter
                // like role and type.
                sql += string.Format("and ec.equipmentID = {0} ", equipmentId.ToString());
                sql += "and ecs.equipmentCommunicationId = ec.equipmentCommunicationId ";

                // A null role or type is sent as an empty string, so it matches only rows that
                // store an empty string, not rows that hold NULL.
                var list = connection.Query<EquipmentCommunicationSetting>(sql, new { role = role ?? string.Empty, type = type ?? string.Empty }).ToList();
                return list;
            }
        }

        /// <summary>
        /// Replaces one setting row by id. Deleting and then inserting in one transaction acts as
        /// an upsert, so it works whether or not the row already exists. Returns false after
        /// rollback and logging if either statement throws.
        /// </summary>
        public bool UpdateEquipmentCommunicationSetting(EquipmentCommunicationSetting item)
        {
            using (var connection = GetOpenConnection())
            {
                SQLiteTransaction transaction = connection.BeginTransaction();

                try
                {
                    var commandText = "delete from EquipmentCommunicationSetting where equipmentCommunicationSettingId=@equipmentCommunicationSettingId";
                    connection.Execute(commandText, new { item.equipmentCommunicationSettingId }, transaction);

                    commandText = "insert into EquipmentCommunicationSetting (equipmentCommunicationSettingId, equipmentCommunicationId, settingName, settingValue) VALUES (@equipmentCommunicationSettingId, @equipmentCommunicationId, @settingName, @settingValue)";
                    // Dapper binds the four named parameters from the properties of item that have
                    // the same names.
                    connection.Execute(commandText, item, transaction);

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    DXLogger.Exception(ex);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Makes the Communication table match dxCommunicationList. Example: with local ids {1,2,3}
        /// and incoming ids {2,4}, row 4 is inserted, row 2 is rewritten only if it differs from
        /// its local copy, and rows 1 and 3 are deleted. An empty incoming list deletes every local
        /// row. A null list throws inside the try, so the method rolls back and returns false.
        /// </summary>
        public bool SyncCommunication(List<Communication> dxCommunicationList)
        {
            using (var connection = GetOpenConnection())
            {
                SQLiteTransaction transaction = connection.BeginTransaction();

                try
                {
                    // The snapshot is read before any change, so both passes compare against the
                    // table as it was on entry.
                    var tenantDBCommunicationList = connection.Query<Communication>
                   ("Select * from [Communication]").ToList();

                    foreach (Entities.Communication item in dxCommunicationList)
                    {
                        // Whether an item counts as unchanged depends on Communication.Equals. Any
                        // item not equal to some local row is deleted by id and reinserted, which
                        // covers both new and modified rows.
                        if (!tenantDBCommunicationList.Exists(t => t.Equals(item)))
                        {
                            // if it exists then first delete it
                            string commandText = "delete from Communication where communicationId=@communicationId";
                            connection.Execute(commandText, new { item.communicationId }, transaction);

                            // then insert it
                            commandText = "insert into Communication (communicationId, communicationRole, communicationType) VALUES (@communicationId, @communicationRole, @communicationType)";
                            connection.Execute(commandText, item, transaction);
                        }
                    }
                    // The removal pass runs whenever local rows exist, whether or not the local
                    // and incoming counts differ.
                    if (tenantDBCommunicationList.Count != 0)
                    {
                        foreach (Entities.Communication item in tenantDBCommunicationList)
                        {
                            // Stale rows are matched by id only, unlike the Equals test used in
                            // the first pass.
                            if (!dxCommunicationList.Exists(t => t.communicationId == item.communicationId))
                            {
                                string commandText = "delete from Communication where communicationId=@communicationId";
                                connection.Execute(commandText, new { item.communicationId }, transaction);
                            }
                        }
                    }
                    // Both passes commit together, so a failure in either pass leaves the table as
                    // it was.
                    transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    DXLogger.Exception(ex);
                }
            }

            // Reached only after an exception has been rolled back and logged.
            return false;
        }

        /// <summary>
        /// Same replace-then-prune sync as SyncCommunication, here for EquipmentCommunication rows
        /// keyed by equipmentCommunicationId. The change test uses EquipmentCommunication.Equals.
        /// </summary>
        public bool SyncEquipmentCommunication(List<EquipmentCommunication> dxEquipmentCommunicationList)
        {
            using (var connection = GetOpenConnection())
            {
                SQLiteTransaction transaction = connection.BeginTransaction();

                try
                {
                    var tenantDBEquipmentCommunicationList = connection.Query<EquipmentCommunication>
                   ("Select * from [EquipmentCommunication]").ToList();

                    foreach (Entities.EquipmentCommunication item in dxEquipmentCommunicationList)
                    {
                        if (!tenantDBEquipmentCommunicationList.Exists(t => t.Equals(item)))
                        {
                            // if it exists then first delete it
                            string commandText = "delete from EquipmentCommunication where equipmentCommunicationId=@equipmentCommunicationId";
                            connection.Execute(commandText, new { item.equipmentCommunicationId }, transaction);

                            // then insert it
                            commandText = "insert into EquipmentCommunication (equipmentCommunicationId, equipmentId, communicationId, pollRate) VALUES (@equipmentCommunicationId, @equipmentId, @communicationId, @pollRate)";
                            // Writes equipmentId, communicationId and pollRate from item together
                            // with its id.
                            connection.Execute(commandText, item, transaction);
                        }
                    }
                    // The stale-row removal runs whenever local rows exist.
                    if (tenantDBEquipmentCommunicationList.Count != 0)
                    {
                        foreach (Entities.EquipmentCommunication item in tenantDBEquipmentCommunicationList)
                        {
                            if (!dxEquipmentCommunicationList.Exists(t => t.equipmentCommunicationId == item.equipmentCommunicationId))
                            {
                                string commandText = "delete from EquipmentCommunication where equipmentCommunicationId=@equipmentCommunicationId";
                                connection.Execute(commandText, new { item.equipmentCommunicationId }, transaction);
                            }
                        }
                    }
                    transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    DXLogger.Exception(ex);
                }
            }

            return false;
        }

        /// <summary>
        /// Same sync pattern for settings keyed by equipmentCommunicationSettingId. No parent check
        /// is made, so a setting whose EquipmentCommunication row was pruned stays unless its own
        /// id is also missing from this list.
        /// </summary>
        public bool SyncEquipmentCommunicationSettings(List<EquipmentCommunicationSetting> dxEquipmentCommunicationSettingList)
        {
            using (var connection = GetOpenConnection())
            {
                SQLiteTransaction transaction = connection.BeginTransaction();

                try
                {
                    var tenantDBEquipmentCommunicationSettingList = connection.Query<EquipmentCommunicationSetting>
                   ("Select * from [EquipmentCommunicationSetting]").ToList();

                    foreach (Entities.EquipmentCommunicationSetting item in dxEquipmentCommunicationSettingList)
                    {
                        if (!tenantDBEquipmentCommunicationSettingList.Exists(t => t.Equals(item)))
                        {
                            // if it exists then first delete it
                            string commandText = "delete from EquipmentCommunicationSetting where equipmentCommunicationSettingId=@equipmentCommunicationSettingId";
                            connection.Execute(commandText, new { item.equipmentCommunicationSettingId }, transaction);

                            // then insert it
                            commandText = "insert into EquipmentCommunicationSetting (equipmentCommunicationSettingId, equipmentCommunicationId, settingName, settingValue) VALUES (@equipmentCommunicationSettingId, @equipmentCommunicationId, @settingName, @settingValue)";
                            // Uses the same insert statement as
                            // UpdateEquipmentCommunicationSetting.
                            connection.Execute(commandText, item, transaction);
                        }
                    }
                    // Settings are removed only when the id no longer appears in the incoming
                    // list.
                    if (tenantDBEquipmentCommunicationSettingList.Count != 0)
                    {
                        foreach (Entities.EquipmentCommunicationSetting item in tenantDBEquipmentCommunicationSettingList)
                        {
                            if (!dxEquipmentCommunicationSettingList.Exists(t => t.equipmentCommunicationSettingId == item.equipmentCommunicationSettingId))
                            {
                                string commandText = "delete from EquipmentCommunicationSetting where equipmentCommunicationSettingId=@equipmentCommunicationSettingId";
                                connection.Execute(commandText, new { item.equipmentCommunicationSettingId }, transaction);
                            }
                        }
                    }
                    transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    DXLogger.Exception(ex);
                }
            }

            return false;
        }

        /// <summary>
        /// Runs DXDBSchema.CreateMissingTables before every open, then opens with retries. The
        /// caller owns the returned connection and must dispose it, as every method here does with
        /// using.
        /// </summary>
        private SQLiteConnection GetOpenConnection()
        {
            DXDBSchema.CreateMissingTables(m_connectionString);
            var connection = new SQLiteConnection(m_connectionString);

            RetryAction(() =>
                connection.Open(), "GetOpenConnection");

            return connection;
        }
        /// <summary>
        /// Runs action and retries on any exception. Trace: the first failure sees Retries at 3,
        /// sleeps 100 ms, and the loop test 3-- &gt; 0 leaves 2. The next two failures leave 1 and
        /// then 0, and a fourth failure finds Retries at 0 and rethrows. So there are at most four
        /// attempts and 300 ms of waiting, and the last exception reaches the caller unchanged.
        /// </summary>
        public static void RetryAction(Action action, string actionName)
        {
            var Retries = 3;
            var RetryDelay = 100;

            if (action == null)
                throw new ArgumentNullException("action");

            do
            {
                try
                {
                    action();
                    // A success ends the loop at once, without sleeping.
                    break; // success!
                }
                catch
                {
                    if (Retries <= 0)
                        throw; // give up

                    Thread.Sleep(RetryDelay);
                }
            } while (Retries-- > 0);
        }
    }
}
