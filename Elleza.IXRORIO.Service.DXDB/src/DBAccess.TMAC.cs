/*
 * Keeps local SQLite copies of TMAC field definitions and of per-equipment current status values
 * in step with lists supplied by the caller, and turns status changes into upload requests. The
 * two Sync methods read the whole table, rewrite each incoming row that has no equal stored row by
 * delete-then-insert, remove stored rows absent from the input, and commit all of it in one
 * transaction. SendAllDataItems compares each incoming status with the stored one and, on a new or
 * changed value, queues an upload through UploadQueueHelper before writing the row. Every method
 * gets its connection from GetOpenConnection, which ensures the tables exist and retries the open.
 */
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Linq;
using System.Threading;
using TMACCurrentStatus = Elleza.IXRORIO.Core.DataContracts.Tenants.TMACCurrentStatus;
using TMACField = Elleza.IXRORIO.Service.DXDB.Entities.TMACField;

namespace Elleza.IXRORIO.Service.DXDB
{
    public class TMACDB
    {
        /// <summary>
        /// Read from the SQLLiteDB entry of the application configuration; if that entry is absent
        /// the indexer yields null and construction fails with a NullReferenceException.
        /// </summary>
        private readonly string m_connectionString =
            ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;

        public TMACDB()
        {
            m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
        }

        /// <summary>
        /// Returns true after committing, or false after a failure inside the try, which rolls back
        /// every delete and insert of this call. Errors while opening the connection or starting
        /// the transaction come before the try and reach the caller as exceptions. An empty dxList
        /// clears the table, because the removal pass deletes every stored row.
        /// </summary>
        public bool SyncTMACFields(List<TMACField> dxList)
        {
            using (var connection = GetOpenConnection())
            {
                var transaction = connection.BeginTransaction();
                try
                {
                    var entityList = connection.Query<TMACField>("Select * from [TMACField]").ToList();
                    // A row is rewritten only when no stored row Equals the incoming one, and
                    // deleting by TMACFieldId first makes the insert replace any stored row with
                    // that id. entityList is not refreshed, so duplicate ids in dxList each delete
                    // and reinsert, and the last one remains.
                    foreach (var entityComponent in dxList)
                        if (!entityList.Exists(t => t.Equals(entityComponent)))
                        {
                            var deleteString = "DELETE FROM [TMACField] where TMACFieldId=@TMACFieldId";
                            connection.Execute(deleteString,
                                new
                                {
                                    entityComponent.TMACFieldId
                                },
                                transaction);
                            var insertString =
                                "INSERT INTO [TMACField] ([TMACFieldId],[fieldIdentifier_resourceKey]) VALUES (@TMACFieldId,@fieldIdentifier_resourceKey)";
                            connection.Execute(insertString,
                                entityComponent,
                                transaction);
                        }

                    // The removal pass deletes every stored row whose id is not in dxList; it is
                    // skipped only when the table was empty before the sync.
                    if (entityList.Count > 0)
                        foreach (var dxComponent in entityList)
                            if (!dxList.Exists(t => t.TMACFieldId == dxComponent.TMACFieldId))
                            {
                                var deleteString = "DELETE FROM [TMACField] where TMACFieldId=@TMACFieldId";
                                connection.Execute(deleteString,
                                    new
                                    {
                                        dxComponent.TMACFieldId
                                    },
                                    transaction);
                            }

                    transaction.Commit();
                    return true;
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    DXLogger.Exception(e);
                }
            }

            return false;
        }

        /// <summary>
        /// Same scheme as SyncTMACFields, but rows are identified by the pair TMACFieldId and
        /// equipmentId, so the delete before each insert and the removal pass both match on both
        /// columns.
        /// </summary>
        public bool SyncTMACCurrentStatuses(List<Entities.TMACCurrentStatus> dxList)
        {
            using (var connection = GetOpenConnection())
            {
                var transaction = connection.BeginTransaction();
                try
                {
                    var entityList = connection.Query<Entities.TMACCurrentStatus>("Select * from [TMACCurrentStatus]")
                        .ToList();
                    foreach (var entityComponent in dxList)
                        if (!entityList.Exists(t => t.Equals(entityComponent)))
                        {
                            var deleteString =
                                "DELETE FROM [TMACCurrentStatus] where TMACFieldId=@TMACFieldId AND equipmentId=@equipmentId ";
                            connection.Execute(deleteString,
                                new
                                {
                                    entityComponent.TMACFieldId,
                                    entityComponent.equipmentId
                                },
                                transaction);
                            var insertString =
                                "INSERT INTO [TMACCurrentStatus] ([TMACFieldId], [equipmentId], [value], [timeStamp]) VALUES (@TMACFieldId, @equipmentId, @value, @timeStamp)";
                            connection.Execute(insertString,
                                entityComponent,
                                transaction);
                        }

                    // The removal pass works as in SyncTMACFields. Every stored pair that is not
                    // in dxList is removed.
                    if (entityList.Count > 0)
                        foreach (var dxComponent in entityList)
                            if (!dxList.Exists(t =>
                                t.TMACFieldId == dxComponent.TMACFieldId && t.equipmentId == dxComponent.equipmentId))
                            {
                                var deleteString =
                                    "DELETE FROM [TMACCurrentStatus] where TMACFieldId=@TMACFieldId AND equipmentId=@equipmentId ";
                                connection.Execute(deleteString,
                                    new
                                    {
                                        dxComponent.TMACFieldId,
                                        dxComponent.equipmentId
                                    },
                                    transaction);
                            }

                    transaction.Commit();
                    return true;
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    DXLogger.Exception(e);
                }
            }

            return false;
        }

        /// <summary>
        /// Runs DXDBSchema.CreateMissingTables on every call before opening; the caller owns the
        /// returned open connection and disposes it through its using block.
        /// </summary>
        private SQLiteConnection GetOpenConnection()
        {
            DXDBSchema.CreateMissingTables(m_connectionString);
            var dx = new SQLiteConnection(m_connectionString);
            RetryAction(dx.Open, "GetOpenConnection");
            return dx;
        }

        /// <summary>
        /// Runs action until it returns without throwing, sleeping 100 ms after each failure.
        /// Trace: failures on attempts one, two and three each sleep while tries counts down from 3
        /// to 0; a fourth failure finds tries at 0 and rethrows, so there are at most four attempts
        /// and three sleeps.
        /// </summary>
        public static void RetryAction(Action action, string actionName)
        {
            var tries = 3;
            var sleep = 100;
            if (action == null) throw new ArgumentNullException("action");

            do
            {
                try
                {
                    action();
                    break;
                }
                catch
                {
                    if (tries <= 0)
                        throw;

                    Thread.Sleep(sleep);
                }
            } while (tries-- > 0);
        }

        /// <summary>
        /// The lookup uses the m_equipmentID argument, but the row written afterwards takes
        /// equipmentId from the item. No stored row means insert, a differing value means update,
        /// and an equal value means nothing is queued or written. There is no transaction, and any
        /// exception ends the loop after logging, so items handled before it keep their queued
        /// requests and writes.
        /// </summary>
        public void SendAllDataItems(int m_equipmentID, List<TMACCurrentStatus> tmacCurrentStatusList)
        {
            try
            {
                using (var connection = GetOpenConnection())
                {
                    foreach (var item in tmacCurrentStatusList)
                    {
                        var selectString = "SELECT * FROM [TMACCurrentStatus] where equipmentId = @equipmentId AND TMACFieldId = @TMACFieldId";
                        var temp =
                            connection.Query<Entities.TMACCurrentStatus>(selectString,
                                new
                                {
                                    equipmentId = m_equipmentID,
                                    item.TMACFieldId
                                }).FirstOrDefault();

                        if (temp == null)
                        {
                            item.timeStamp = DateTime.Now;
                            // The upload is queued before the local write, and the bool returned
                            // by insertUpdateTMACCurrentStatus is not examined, so a failed write
                            // leaves the request queued and the table unchanged. A later call will
                            // then see the value as new or changed again.
                            UploadQueueHelper.InsertRequest(item);
                            insertUpdateTMACCurrentStatus(connection, item, true);
                        }
                        else if (!temp.value.Trim().ToLowerInvariant().Equals(item.value.ToLowerInvariant()))
                        {
                            item.timeStamp = DateTime.Now;
                            UploadQueueHelper.InsertRequest(item);
                            insertUpdateTMACCurrentStatus(connection, item, false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DXLogger.Exception(e);
            }
        }

        /// <summary>
        /// Copies the contract into the entity that Dapper binds by property name, then runs an
        /// INSERT or an UPDATE keyed on TMACFieldId and equipmentId, outside any transaction.
        /// Errors are logged and become false. An UPDATE that matches no row changes nothing and
        /// still returns true, since the count from Execute is not checked.
        /// </summary>
        private bool insertUpdateTMACCurrentStatus(SQLiteConnection connection, TMACCurrentStatus p_request, bool p_newRecord)
        {
            try
            {
                var model = new Entities.TMACCurrentStatus
                {
                    TMACFieldId = p_request.TMACFieldId,
                    equipmentId = p_request.equipmentId,
                    value = p_request.value,
                    timeStamp = p_request.timeStamp.DateTime
                };

                var sql = string.Empty;
                if (p_newRecord)
                    sql =
                        "INSERT INTO [TMACCurrentStatus] ([TMACFieldId], [equipmentId], [value] ,[timeStamp]) \nVALUES (@TMACFieldId, @equipmentId, @value , @timeStamp)";
                else
                    sql =
                        "UPDATE [TMACCurrentStatus] SET value = @value, timeStamp = @timeStamp \nWHERE TMACFieldId = @TMACFieldId AND equipmentId = @equipmentId ";
                connection.Execute(sql, model);
                return true;
            }
            catch (Exception e)
            {
                DXLogger.Exception(e);
                return false;
            }
        }
    }
}
