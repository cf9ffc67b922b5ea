/*
 * Reads and writes a local SQLite store through Dapper: it looks up a user id and item identifier
 * bounds, and it mirrors received item identifier and item format lists into their tables. Every
 * public query opens its own connection through GetOpenConnection, which first ensures the schema
 * tables exist and then opens the connection, retrying if the open fails, and the caller disposes
 * it. The two Sync methods apply a received list in one transaction. Rows that differ are
 * replaced, rows absent from the list are deleted, and any exception rolls the transaction back
 * and yields false.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXDB.Entities;


namespace Elleza.IXRORIO.Service.DXDB
{
    public class ItemsDB
    {
        public ItemsDB()
        {
            m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
        }

        /// <summary>
        /// Construction reads the same "SQLLiteDB" entry again; if that entry is absent from the
        /// configuration, the indexer returns null and reading ConnectionString throws during
        /// construction.
        /// </summary>
        readonly string m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;

        /// <summary>
        /// Returns 0 when no user row matches; SingleOrDefault throws if more than one row has the
        /// name, so names are expected to be unique.
        /// </summary>
        public int GetUserIDByName(string userName = "DXService")
        {
            using (SQLiteConnection db = GetOpenConnection())
            {
                var user = db.Query<User>("Select * from [User] where userName = @userName", new { userName }).SingleOrDefault();
                return user?.userId ?? 0;
            }
        }


       

        /// <summary>
        /// Runs the schema check on every call, so each query also touches the database before
        /// opening; the returned open connection belongs to the caller, who must dispose it.
        /// </summary>
        private SQLiteConnection GetOpenConnection()
        {
            DXDBSchema.CreateMissingTables(m_connectionString);
            var connection = new SQLiteConnection(m_connectionString);
            RetryAction(connection.Open, "GetOpenConnection");
            return connection;
        }

        /// <summary>
        /// Tries the action up to four times with a 100 ms pause after each failure: attempts at
        /// counts 3, 2 and 1 sleep and continue, and a failure at count 0 rethrows the last
        /// exception with its stack intact.
        /// </summary>
        public static void RetryAction(Action action, string actionName)
        {
            var retryCount = 3;
            var retryInterval = 100;

            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            do
            {

                try
                {
                    action();
                    // A success leaves the loop at once, so the counter is not decremented
                    // further.
                    break;
                }
                catch
                {

                    if (retryCount <= 0)
                    {
                        throw;
                    }

                    System.Threading.Thread.Sleep(retryInterval);

                }
            } while (retryCount-- > 0);
        }


        /// <summary>
        /// Returns every identifier row, or an empty list when the table has none.
        /// </summary>
        public List<ItemIdentifier> GetAllItemIdentifiers()
        {

            using (var db = GetOpenConnection())
            {
                var item = db.Query<ItemIdentifier>("SELECT * FROM [ItemIdentifier]");
                return item.ToList();
            }

        }

        public string GetItemStartIdentifier(ItemTypes type)
        {
            using (var db = GetOpenConnection())
            {
                // The enum is cast to byte, so its numeric value is what gets compared with
                // itemType.
                var sql = $"Select identifierStart from ItemIdentifier where itemType = {((byte)type).ToString()}";
                var val = db.Query<string>(sql).FirstOrDefault();
                // A missing row and a null or empty column both come back as "NA", so callers
                // cannot tell those cases apart.
                return String.IsNullOrEmpty(val) ? "NA" : val;
            }
        }

        public string GetItemEndIdentifier(ItemTypes type)
        {
            using (var db = GetOpenConnection())
            {
                var sql = $"Select identifierEnd from ItemIdentifier where itemType = {((byte)type).ToString()}";
                var val = db.Query<string>(sql).FirstOrDefault();
                return String.IsNullOrEmpty(val) ? "NA" : val;
            }
        }



        /// <summary>
        /// Makes the local table match the received list: first a replace pass, then a removal
        /// pass, both inside one transaction so a failure leaves the table unchanged.
        /// </summary>
        public bool SyncItemIdentifiers(List<ItemIdentifier> dxItemList)
        {
            using (var db = GetOpenConnection())
            {
                SQLiteTransaction transaction = db.BeginTransaction();

                try
                {
                    var pwItemIdentifierList = db.Query<ItemIdentifier>("Select * from [ItemIdentifier]").ToList();

                    foreach (var itemIdentifier in dxItemList)
                    {

                        // A received row is skipped only when some local row is equal by
                        // ItemIdentifier.Equals; otherwise any row with its id is deleted and the
                        // received row inserted, which covers both new and changed rows.
                        if (!(pwItemIdentifierList.Exists(t => t.Equals(itemIdentifier))))
                        {
                            var sqlDelete = "DELETE FROM [ItemIdentifier] where itemIdentifierId=@itemIdentifierId";
                            db.Execute(sqlDelete, new { itemIdentifierId = itemIdentifier.itemIdentifierId }, transaction: transaction);

                            var sqlInsert = "INSERT INTO [ItemIdentifier] ([itemIdentifierId], [itemType], [identifierStart], [identifierEnd]) VALUES (@itemIdentifierId, @itemType, @identifierStart, @identifierEnd)";
                            db.Execute(sqlInsert, itemIdentifier, transaction: transaction);
                        }
                    }

                    // The removal pass runs whenever local rows exist, since stale rows can exist
                    // even when the local and received counts are equal.
                    if (pwItemIdentifierList.Count > 0)
                    {
                        foreach (var itemIdentifier in pwItemIdentifierList)
                        {

                            // The local snapshot is checked only by id, so a row that was replaced
                            // above is kept here; with an empty received list every local row is
                            // deleted.
                            if (!(dxItemList.Exists(t => t.itemIdentifierId == itemIdentifier.itemIdentifierId)))
                            {
                                var sqlDelete = "DELETE FROM [ItemIdentifier] where itemIdentifierId=@itemIdentifierId";
                                db.Execute(sqlDelete, new { itemIdentifierId = itemIdentifier.itemIdentifierId }, transaction: transaction);
                            }
                        }
                    }

                    transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    // Any failure, in either pass or in the commit, undoes all changes; the
                    // exception is logged and the method returns false.
                    transaction.Rollback();
                    DXLogger.Exception(ex);
                }
            }
            return false;
        }



        /// <summary>
        /// Uses the same replace-then-remove pattern as SyncItemIdentifiers on ItemFormat rows,
        /// keyed by itemFormatId and compared through ItemFormat.Equals.
        /// </summary>
        public bool SyncItemFormats(List<ItemFormat> dxItemList)
        {
            using (var db = GetOpenConnection())
            {
                SQLiteTransaction transaction = db.BeginTransaction();

                try
                {
                    var pwItemIdentifierList = db.Query<ItemFormat>("Select * from [ItemFormat]").ToList();

                    foreach (var itemIdentifier in dxItemList)
                    {

                        // A received row that differs from every local row is written by deleting
                        // its id and inserting it again; if the list holds an id twice, the later
                        // entry wins.
                        if (!(pwItemIdentifierList.Exists(t => t.Equals(itemIdentifier))))
                        {
                            var sqlDelete = "DELETE FROM [ItemFormat] where itemFormatId=@itemFormatId";
                            db.Execute(sqlDelete, new { itemFormatId = itemIdentifier.itemFormatId }, transaction: transaction);

                            var sqlInsert = "INSERT INTO [ItemFormat] ([itemFormatId], [itemFormat], [itemType], [autoAdd], [description]) VALUES (@itemFormatId, @itemFormat, @itemType, @autoAdd, @description)";
                            db.Execute(sqlInsert, itemIdentifier, transaction: transaction);
                        }
                    }

                    if (pwItemIdentifierList.Count > 0)
                    {
                        foreach (var itemIdentifier in pwItemIdentifierList)
                        {

                            // Deletes each local format whose id is missing from the received
                            // list, including every row when the list is empty.
                            if (!(dxItemList.Exists(t => t.itemFormatId == itemIdentifier.itemFormatId)))
                            {
                                var sqlDelete = "DELETE FROM [ItemFormat] where itemFormatId=@itemFormatId";
                                db.Execute(sqlDelete, new { itemFormatId = itemIdentifier.itemFormatId }, transaction: transaction);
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
    }
}
