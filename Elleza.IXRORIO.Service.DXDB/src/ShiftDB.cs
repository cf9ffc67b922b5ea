/*
 * Keeps a local SQLite copy of shift data in five tables (shift groups, shifts, shift hours,
 * breaks, and the break-to-hour links) and serves it to callers through DataCache. Each Sync
 * method empties its table and reinserts the filtered input in one transaction, then clears that
 * table's cache entry. Each GetAll method returns the cached list when there is one, and otherwise
 * reads the table and caches the result. SyncShiftHours filters against the Shift table as it
 * stands, and SyncShiftBreakShiftHours filters against the ShiftHour table. Callers should
 * therefore run SyncShifts before SyncShiftHours, and SyncShiftHours before
 * SyncShiftBreakShiftHours.
 */
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common;
using Logging = Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXDB
{
    public class ShiftDB
    {
        /// <summary>
        /// Set once by a constructor and passed both to DXDBSchema.CreateMissingTables and to every
        /// new connection.
        /// </summary>
        private string m_sConnectionString;

        #region Public Methods

        /// <summary>
        /// Replaces the whole Shift table with the shifts that have statusId 1 and belong to a
        /// group with statusId 1 in dxShiftGroups. Group status comes from the argument, not the
        /// ShiftGroup table. For example, with groups {1: status 1, 2: status 0}, a shift in group
        /// 2 is dropped even if its own status is 1. Returns false after rolling back and logging
        /// if anything throws, including a null list.
        /// </summary>
        public bool SyncShifts(List<Shift> dxShifts, List<ShiftGroup> dxShiftGroups)
        {
            using (var cnn = GetOpenConnection())
            {
                // The delete and every insert share this transaction, so a failed insert restores
                // the previous rows instead of leaving a half-filled table.
                SQLiteTransaction tran = cnn.BeginTransaction();
                try
                {
                    string sqlDeleteAll = "DELETE FROM [Shift] ; ";
                    cnn.Execute(sqlDeleteAll, tran);

                    List<int> activeShiftGroups = dxShiftGroups.Where(s => s.statusId == 1).Select(i => i.shiftGroupId).ToList();

                    foreach (var item in dxShifts.Where(t => t.statusId == 1 && activeShiftGroups.Contains(t.shiftGroupId)))
                    {
                        string sql = "INSERT INTO [Shift] ([shiftId] ,[shiftGroupId] " +
                                    " ,[shiftName] ,[statusId])" +
                                    " VALUES (@shiftId ,@shiftGroupId ,@shiftName ,@statusId)";
                        // Dapper binds @shiftId, @shiftGroupId and the other parameters from the
                        // matching properties of the entity.
                        cnn.Execute(sql, item, tran);
                    }

                    tran.Commit();
                    // Cleared only after a successful commit, so the next GetAllShifts rereads the
                    // table. On failure the old cache stays valid because the rollback kept the
                    // old rows.
                    DataCache.ClearCache(DataCache.CachedType.ShiftList);
                    return true;
                }
                catch (Exception er)
                {
                    tran.Rollback();
                    Logging.DXLogger.Exception(er, "");
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the ShiftGroup table with only the groups that have statusId 1. An empty or
        /// all-inactive list leaves the table empty once the transaction commits.
        /// </summary>
        public bool SyncShiftGroups(List<ShiftGroup> dxShiftGroups)
        {
            using (var cnn = GetOpenConnection())
            {
                SQLiteTransaction tran = cnn.BeginTransaction();
                try
                {
                    string sqlDeleteAll = "DELETE FROM [ShiftGroup] ; ";
                    cnn.Execute(sqlDeleteAll, tran);

                    foreach (var item in dxShiftGroups.Where(t => t.statusId == 1))
                    {
                        string sql = "INSERT INTO [ShiftGroup] ([shiftGroupId] ,[plantId] " +
                                    " ,[shiftGroupName] ,[statusId])" +
                                    " VALUES (@shiftGroupId ,@plantId ,@shiftGroupName ,@statusId)";
                        cnn.Execute(sql, item, tran);
                    }

                    tran.Commit();
                    DataCache.ClearCache(DataCache.CachedType.ShiftGroupList);
                    return true;
                }
                catch (Exception er)
                {
                    tran.Rollback();
                    Logging.DXLogger.Exception(er, "");
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps only the shift hours whose shiftId is present in the Shift table at the moment of
        /// the call. This only gives current results once SyncShifts has already committed. For
        /// example, if the Shift table holds ids {5, 7}, an hour with shiftId 9 is skipped.
        /// </summary>
        public bool SyncShiftHours(List<ShiftHour> shiftHours, List<Shift> dxShifts)
        {
            using (var cnn = GetOpenConnection())
            {
                SQLiteTransaction tran = cnn.BeginTransaction();
                try
                {
                    string sqlShifts = "Select shiftId FROM [Shift] ; ";
                    // The shift ids are read before the ShiftHour rows are deleted, and the Shift
                    // table is not changed here.
                    List<long> activeShiftList = cnn.Query<long>(sqlShifts, null, null, true, null, null).ToList();

                    string sqlSyncShiftHour = "DELETE FROM [ShiftHour] ; ";
                    cnn.Execute(sqlSyncShiftHour, tran);

                    // shiftId is cast to long to match the element type of the list, so Contains
                    // compares equal values.
                    foreach (var shiftHour in shiftHours.Where(t => activeShiftList.Contains((long)t.shiftId)))
                    {
                        string sql = "INSERT INTO [ShiftHour] ([shiftHourId] ,[shiftId] " +
                                    " ,[weekDay_rsId] ,[startTime],[stopTime])" +
                                    " VALUES (@shiftHourId ,@shiftId ,@weekDay_rsId ,@startTime ,@stopTime)";
                        cnn.Execute(sql, shiftHour, tran);
                    }

                    tran.Commit();
                    DataCache.ClearCache(DataCache.CachedType.ShiftHourList);
                    return true;
                }
                catch (Exception er)
                {
                    tran.Rollback();
                    Logging.DXLogger.Exception(er, "");
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the ShiftBreak table with the breaks that have statusId 1. Unlike the hour and
        /// link syncs, it does not depend on any other table.
        /// </summary>
        public bool SyncShiftBreaks(List<ShiftBreak> dxShiftBreaks)
        {
            using (var cnn = GetOpenConnection())
            {
                SQLiteTransaction tran = cnn.BeginTransaction();
                try
                {
                    string sqlDeleteBreaks = "DELETE FROM [ShiftBreak] ; ";
                    cnn.Execute(sqlDeleteBreaks, tran);

                    foreach (var shiftBreak in dxShiftBreaks.Where(t => t.statusId == 1))
                    {
                        string sql = "INSERT INTO [ShiftBreak] ([shiftBreakId] ,[equipmentStatusId] " +
                                    " ,[shiftBreakName] ,[startTime] ,[stopTime] ,[statusId] )" +
                                    " VALUES (@shiftBreakId ,@equipmentStatusId ,@shiftBreakName" +
                                    " ,@startTime ,@stopTime ,@statusId)";
                        cnn.Execute(sql, shiftBreak, tran);
                    }

                    tran.Commit();
                    DataCache.ClearCache(DataCache.CachedType.ShiftBreakList);
                    return true;
                }
                catch (Exception er)
                {
                    tran.Rollback();
                    Logging.DXLogger.Exception(er, "");
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps only the links whose shiftHourId exists in the ShiftHour table, so it should run
        /// after SyncShiftHours. Link status is not checked, and neither is whether the referenced
        /// break exists.
        /// </summary>
        public bool SyncShiftBreakShiftHours(List<ShiftBreak_ShiftHour> dxShiftBreaks)
        {
            using (var cnn = GetOpenConnection())
            {
                SQLiteTransaction tran = cnn.BeginTransaction();
                try
                {
                    string sqlShifts = "Select * FROM [ShiftHour]";
                    List<ShiftHour> shiftHours = cnn.Query<ShiftHour>(sqlShifts, null, null, true, null, null).ToList();
                    // Whole rows are loaded, but only the ids are used to filter the input.
                    List<long> activeShiftHourList = shiftHours.Select(i => i.shiftHourId).ToList();

                    string sqlDeleteBreaks = "DELETE FROM [ShiftBreak_ShiftHour] ; ";
                    cnn.Execute(sqlDeleteBreaks, tran);

                    foreach (var shiftBreakHour in dxShiftBreaks.Where(t => activeShiftHourList.Contains((long)t.shiftHourId)))
                    {
                        string sql = "INSERT INTO [ShiftBreak_ShiftHour] ([shiftBreakId] ,[shiftHourId] ) " +
                                              "VALUES (@shiftBreakId ,@shiftHourId )";
                        cnn.Execute(sql, shiftBreakHour, tran);
                    }

                    tran.Commit();
                    DataCache.ClearCache(DataCache.CachedType.ShiftBreakShiftHourList);
                    return true;
                }
                catch (Exception er)
                {
                    tran.Rollback();
                    Logging.DXLogger.Exception(er, "");
                }
            }

            return false;
        }

        #endregion Public Methods

        #region Constructors

        /// <summary>
        /// Reads the "SQLLiteDB" entry from the application configuration. If that entry is
        /// missing, the indexer returns null and the ConnectionString access throws.
        /// </summary>
        public ShiftDB()
        {
            m_sConnectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
        }

        /// <summary>
        /// Lets code in the same assembly, or derived classes, supply the connection string
        /// directly instead of reading configuration.
        /// </summary>
        protected internal ShiftDB(string p_sConnectionString)
        {
            m_sConnectionString = p_sConnectionString;
        }

        #endregion Constructors


        #region Public Methods

        /// <summary>
        /// Returns the cached list if DataCache has one, otherwise reads every Shift row and stores
        /// the new list in the cache. A cached empty list is returned as is, because only null
        /// triggers a database read.
        /// </summary>
        public List<Shift> GetAllShifts()
        {
            List<Shift> cache = DataCache.GetList<Shift>(DataCache.CachedType.ShiftList);
            if (cache != null) return cache;

            using (SQLiteConnection cnn = GetOpenConnection())
            {
                SQLiteCommand cmd = cnn.CreateCommand();

                cmd.CommandText = "SELECT * FROM [Shift]";
                List<Shift> dcs = new List<Shift>();

                using (SQLiteDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        dcs.Add(toShiftEntity(dr));
                    }
                }
                // Caching here means later calls skip the database until a sync clears this entry.
                DataCache.UpdateList(DataCache.CachedType.ShiftList, dcs);
                return dcs;
            }
        }

        /// <summary>
        /// Same cache-then-read pattern as GetAllShifts, but for the ShiftGroup table and its cache
        /// key.
        /// </summary>
        public List<ShiftGroup> GetAllShiftGroups()
        {
            List<ShiftGroup> cache = DataCache.GetList<ShiftGroup>(DataCache.CachedType.ShiftGroupList);
            if (cache != null) return cache;

            using (SQLiteConnection cnn = GetOpenConnection())
            {
                SQLiteCommand cmd = cnn.CreateCommand();

                cmd.CommandText = "SELECT * FROM [ShiftGroup]";
                List<ShiftGroup> dcs = new List<ShiftGroup>();

                using (SQLiteDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        dcs.Add(toShiftGroupEntity(dr));
                    }
                }
                DataCache.UpdateList(DataCache.CachedType.ShiftGroupList, dcs);
                return dcs;
            }
        }

        /// <summary>
        /// Same cache-then-read pattern for ShiftHour. startTime and stopTime are read as DateTime
        /// by toShiftHourEntity.
        /// </summary>
        public List<ShiftHour> GetAllShiftHours()
        {
            List<ShiftHour> cache = DataCache.GetList<ShiftHour>(DataCache.CachedType.ShiftHourList);
            if (cache != null) return cache;

            using (SQLiteConnection cnn = GetOpenConnection())
            {
                SQLiteCommand cmd = cnn.CreateCommand();

                cmd.CommandText = "SELECT * FROM [ShiftHour]";
                List<ShiftHour> dcs = new List<ShiftHour>();

                using (SQLiteDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        dcs.Add(toShiftHourEntity(dr));
                    }
                }
                DataCache.UpdateList(DataCache.CachedType.ShiftHourList, dcs);
                return dcs;
            }
        }

        /// <summary>
        /// Same cache-then-read pattern for ShiftBreak.
        /// </summary>
        public List<ShiftBreak> GetAllShiftBreaks()
        {
            List<ShiftBreak> cache = DataCache.GetList<ShiftBreak>(DataCache.CachedType.ShiftBreakList);
            if (cache != null) return cache;

            using (SQLiteConnection cnn = GetOpenConnection())
            {
                SQLiteCommand cmd = cnn.CreateCommand();

                cmd.CommandText = "SELECT * FROM [ShiftBreak]";
                List<ShiftBreak> dcs = new List<ShiftBreak>();

                using (SQLiteDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        dcs.Add(toShiftBreakEntity(dr));
                    }
                }
                DataCache.UpdateList(DataCache.CachedType.ShiftBreakList, dcs);
                return dcs;
            }
        }

        /// <summary>
        /// Same cache-then-read pattern for the ShiftBreak_ShiftHour link table.
        /// </summary>
        public List<ShiftBreak_ShiftHour> GetAllShiftBreakShiftHours()
        {
            List<ShiftBreak_ShiftHour> cache = DataCache.GetList<ShiftBreak_ShiftHour>(DataCache.CachedType.ShiftBreakShiftHourList);
            if (cache != null) return cache;

            using (SQLiteConnection cnn = GetOpenConnection())
            {
                SQLiteCommand cmd = cnn.CreateCommand();

                cmd.CommandText = "SELECT * FROM [ShiftBreak_ShiftHour]";
                List<ShiftBreak_ShiftHour> dcs = new List<ShiftBreak_ShiftHour>();

                using (SQLiteDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        dcs.Add(toShiftBreakShiftHourEntity(dr));
                    }
                }
                DataCache.UpdateList(DataCache.CachedType.ShiftBreakShiftHourList, dcs);
                return dcs;
            }
        }

        #endregion Public Methods


        #region Private Methods
        /// <summary>
        /// Maps the current reader row to a ShiftGroup by column name, and returns null only when
        /// no reader is given. statusId is read as a byte, so the stored value must fit 0–255.
        /// </summary>
        private ShiftGroup toShiftGroupEntity(SQLiteDataReader p_oDR)
        {
            if (p_oDR == null)
                return null;

            return new ShiftGroup
            {
                shiftGroupId = p_oDR.GetInt32("shiftGroupId"),
                plantId = p_oDR.GetInt32("plantId"),
                shiftGroupName = p_oDR.GetString("shiftGroupName"),
                statusId = p_oDR.GetByte("statusId")
            };
        }

        /// <summary>
        /// Maps the current row to a Shift by column name, with statusId read as a byte just like
        /// the group status.
        /// </summary>
        private Shift toShiftEntity(SQLiteDataReader p_oDR)
        {
            if (p_oDR == null)
                return null;

            return new Shift
            {
                shiftId = p_oDR.GetInt32("shiftId"),
                shiftGroupId = p_oDR.GetInt32("shiftGroupId"),
                shiftName = p_oDR.GetString("shiftName"),
                statusId = p_oDR.GetByte("statusId")
            };
        }

        /// <summary>
        /// Maps the current row to a ShiftHour. The two time columns must be readable as DateTime
        /// by the reader.
        /// </summary>
        private ShiftHour toShiftHourEntity(SQLiteDataReader p_oDR)
        {
            if (p_oDR == null)
                return null;

            return new ShiftHour
            {
                shiftHourId = p_oDR.GetInt32("shiftHourId"),
                shiftId = p_oDR.GetInt32("shiftId"),
                weekDay_rsId = p_oDR.GetInt32("weekDay_rsId"),
                startTime = p_oDR.GetDateTime("startTime"),
                stopTime = p_oDR.GetDateTime("stopTime")
            };
        }

        /// <summary>
        /// Maps the current row to a ShiftBreak. Here statusId is read as a 16-bit value rather
        /// than a byte.
        /// </summary>
        private ShiftBreak toShiftBreakEntity(SQLiteDataReader p_oDR)
        {
            if (p_oDR == null)
                return null;

            return new ShiftBreak
            {
                shiftBreakId = p_oDR.GetInt32("shiftBreakId"),
                equipmentStatusId = p_oDR.GetInt32("equipmentStatusId"),
                shiftBreakName = p_oDR.GetString("shiftBreakName"),
                startTime = p_oDR.GetDateTime("startTime"),
                stopTime = p_oDR.GetDateTime("stopTime"),
                statusId = p_oDR.GetInt16("statusId")
            };
        }

        /// <summary>
        /// Maps the current row to a break-to-hour link made of just the two ids.
        /// </summary>
        private ShiftBreak_ShiftHour toShiftBreakShiftHourEntity(SQLiteDataReader p_oDR)
        {
            if (p_oDR == null)
                return null;

            return new ShiftBreak_ShiftHour
            {
                shiftBreakId = p_oDR.GetInt32("shiftBreakId"),
                shiftHourId = p_oDR.GetInt32("shiftHourId")
            };
        }

        /// <summary>
        /// Runs DXDBSchema.CreateMissingTables with the same connection string every time, before
        /// creating and opening the connection. Disposal of the returned open connection is left to
        /// the caller, which every method here does with a using block.
        /// </summary>
        private SQLiteConnection GetOpenConnection()
        {
            DXDBSchema.CreateMissingTables(m_sConnectionString);
            var c = new SQLiteConnection(m_sConnectionString);
            // Opening is retried through RetryAction, so a failure to open surfaces only after all
            // attempts have thrown.
            RetryAction(c.Open, "GetOpenConnection");

            return c;
        }

        /// <summary>
        /// Runs action until it succeeds, allowing up to four attempts with a 100 ms sleep after
        /// each of the first three failures. Trace: times starts at 3, and each failed attempt
        /// sleeps, then the loop test `times-- &gt; 0` passes for times 3, 2 and 1. On the fourth
        /// failure times is 0, so the caught exception is rethrown. actionName is not used in the
        /// body.
        /// </summary>
        public static void RetryAction(Action action, string actionName)
        {
            var times = 3;
            var sleepInterval = 100; //ms

            // Checked before the loop, so a null action throws immediately rather than being
            // retried.
            if (action == null)
                throw new ArgumentNullException("action");

            do
            {
                try
                {
                    action();
                    // Leaves the loop on the first success, so the remaining attempts and sleeps
                    // are skipped.
                    break;
                }
                catch
                {
                    // When times reaches zero, `throw;` rethrows the current exception with its
                    // original stack trace.
                    if (times <= 0)
                        throw;

                    System.Threading.Thread.Sleep(sleepInterval);
                }
            } while (times-- > 0);
        }

        #endregion Private Methods
    }
}
