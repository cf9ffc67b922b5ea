/*
 * Stores two tables in the local SQLite database: equipment-to-card assignments (equipmentId,
 * cardId) and card layout positions. Each Sync method replaces its whole table with the given list
 * inside one transaction and then clears the matching DataCache entry. Each GetAll method returns
 * that cache entry or, on a miss, reads the table and caches the result. Connections come from
 * GetOpenConnection, which creates missing tables and retries the open.
 */
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;


namespace Elleza.IXRORIO.Service.DXDB
{
  
    public class ODIEquipmentCardLayoutDB
    {
        /// <summary>
        /// Set only by a constructor: the parameterless one reads the SQLLiteDB config entry, the
        /// other takes the string as given, so a caller can point the class at another database.
        /// </summary>
        private readonly string m_connectionString;

       public ODIEquipmentCardLayoutDB() { m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString; }
       public ODIEquipmentCardLayoutDB(string p_connectionString) { m_connectionString = p_connectionString; }

        /// <summary>
        /// Deletes every assignment row and then inserts each item, all in one transaction; an
        /// empty list therefore leaves the table empty. Any failure rolls back to the previous
        /// rows, logs the exception and returns false; the cache is cleared only after a commit.
        /// </summary>
        public bool SyncODIEquipmentCardLayoutAssignments(List<Equipment_ODIEquipmentCardLayout> p_dxODIEquipmentCardAssignments)
        {
            using(var con = GetOpenConnection())
            {
                var transaction = con.BeginTransaction();

                try
                {
                    // clear all the data
                    con.Execute("DELETE FROM Equipment_ODIEquipmentCardLayout", transaction);

                    // re-add all the data
                    foreach(var item in p_dxODIEquipmentCardAssignments)
                    {
                        string insertSql =
                            "INSERT INTO Equipment_ODIEquipmentCardLayout(equipmentId, cardId) \n" +
                            "VALUES(@equipmentId, @cardId)";

                        // Dapper binds @equipmentId and @cardId from the item's properties of the
                        // same names.
                        con.Execute(insertSql, item, transaction);
                    }

                    transaction.Commit();
                    DataCache.ClearCache(DataCache.CachedType.Equipment_ODIEquipmentCardLayout);
                    return true;
                }
                catch(Exception ex)
                {
                    transaction.Rollback();
                    DXLogger.Exception(ex, "");
                }
            }

            return false;
        }
        /// <summary>
        /// Same replace-all pattern as the assignment sync, applied to the layout position table
        /// and its cache entry.
        /// </summary>
        public bool SyncODIEquipmentCardLayoutsWithPositions(List<ODIEquipmentCardLayoutPosition> p_dxODIEquipmentCardLayoutPositions)
        {
            using(var con = GetOpenConnection())
            {
                var transaction = con.BeginTransaction();

                try
                {
                    // clear all the data
                    con.Execute("DELETE FROM ODIEquipmentCardLayoutPosition", transaction);

                    // re-add all the data
                    foreach(var item in p_dxODIEquipmentCardLayoutPositions)
                    {
                        string insertSql =
                            "INSERT INTO ODIEquipmentCardLayoutPosition(layoutPositionId, cardId, cardSize, mappingId, resourceKey, position, priority) \n" +
                            "VALUES(@layoutPositionId, @cardId, @cardSize, @mappingId, @resourceKey, @position, @priority)";

                        con.Execute(insertSql, item, transaction);
                    }

                    transaction.Commit();
                    DataCache.ClearCache(DataCache.CachedType.ODIEquipmentCardLayoutPosition);
                    return true;
                }
                catch(Exception ex)
                {
                    transaction.Rollback();
                    DXLogger.Exception(ex, "");
                }
            }

            return false;
        }

        /// <summary>
        /// Creates missing tables on every call before opening; the returned connection is open and
        /// is disposed by the caller's using block.
        /// </summary>
        private SQLiteConnection GetOpenConnection()
        {
            DXDBSchema.CreateMissingTables(m_connectionString);
            SQLiteConnection con = new SQLiteConnection(m_connectionString);
            RetryAction(con.Open, "GetOpenConnection");
            return con;
        }

        /// <summary>
        /// Up to four attempts: each failure sleeps 100 ms while the counter runs through 3, 2 and
        /// 1, and the failure after it reaches 0 is rethrown to the caller.
        /// </summary>
        public static void RetryAction(Action action, string actionName)
        {
            int numRetries = 3;
            int retryTimeout = 100;

            if(action == null)
            {
                throw new ArgumentNullException("action");
            }

            do
            {
                try
                {
                    action();
                    return;
                }
                catch(Exception)
                {
                    if(numRetries <= 0)
                    {
                        throw; // Avoid silent failure
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(retryTimeout); // Wait
                    }
                }
            } while(numRetries-- > 0);

        }

        // ReSharper disable once InconsistentNaming
        public List<Equipment_ODIEquipmentCardLayout> GetAllODIEquipmentCardLayoutAssignments()
        {
            // Any non-null cached list, even an empty one, is returned without reading the
            // database; only null counts as a miss.
            List<Equipment_ODIEquipmentCardLayout> lstData = DataCache.GetList<Equipment_ODIEquipmentCardLayout>(DataCache.CachedType.Equipment_ODIEquipmentCardLayout);
            if(lstData != null)
                return lstData;

            // if we are here then we need to get latest data from db
            using(var connection = GetOpenConnection())
            {
                string sql = "SELECT * FROM Equipment_ODIEquipmentCardLayout";

                List<Equipment_ODIEquipmentCardLayout> query = connection.Query<Equipment_ODIEquipmentCardLayout>(sql).ToList();
                DataCache.UpdateList(DataCache.CachedType.Equipment_ODIEquipmentCardLayout, query);
                return query ?? new List<Equipment_ODIEquipmentCardLayout>();
            }
        }

        // ReSharper disable once InconsistentNaming
        public List<ODIEquipmentCardLayoutPosition> GetAllODIEquipmentCardLayoutPositions()
        {
            // Same cache-first read as the assignments, for the position table.
            List<ODIEquipmentCardLayoutPosition> lstData = DataCache.GetList<ODIEquipmentCardLayoutPosition>(DataCache.CachedType.ODIEquipmentCardLayoutPosition);
            if(lstData != null)
                return lstData;

            // if we are here then we need to get latest data from db
            using(var connection = GetOpenConnection())
            {
                string sql = "SELECT * FROM ODIEquipmentCardLayoutPosition";

                List<ODIEquipmentCardLayoutPosition> query = connection.Query<ODIEquipmentCardLayoutPosition>(sql).ToList();
                DataCache.UpdateList(DataCache.CachedType.ODIEquipmentCardLayoutPosition, query);
                return query ?? new List<ODIEquipmentCardLayoutPosition>();
            }
        }
    }
}
