/*
 * Keeps equipment note history in a local SQLite table and serves it through an in-memory
 * DataCache list. SyncEquipmentNoteHistory makes the table match an incoming list inside one
 * transaction and then clears the cache, so the next GetAllNoteHistory call reloads from the
 * database joined with user names. InsertNoteHistory and the expiry pass run by GetNoteHistoryData
 * change only that cached list, not the table. Each connection comes from GetOpenConnection, which
 * first creates any missing schema tables and then retries the open. User, part, work order and
 * equipment setting lookups go through lazily created sibling DB objects.
 */
using Dapper;
using Devart.Data.SQLite;
using Newtonsoft.Json;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.Interfaces;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXDB
{
    public class NoteHistoryDB
    {
        #region "Properties"

        /// <summary>
        /// Sibling DB objects behind the properties below; each stays null until its property is
        /// first read, and that one instance is reused afterwards.
        /// </summary>
        private EquipmentDB m_equipmentDB;
        private PartsDB m_partsDB;
        private WorkOrderDB m_workOrderDB;
        private UserDB m_userDB;
        private EquipmentSettingDB m_equipmentSettingDB;
        /// <summary>
        /// Read from the SQLLiteDB entry of the application config; the constructor reads the same
        /// entry again, and a missing entry makes construction throw.
        /// </summary>
        private readonly string m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;

        public EquipmentDB EquipmentDB
        {
            get
            {
                if(m_equipmentDB == null)
                {
                    m_equipmentDB = new EquipmentDB();
                }

                return m_equipmentDB;
            }
        }

        public PartsDB PartsDB
        {
            get
            {
                if(m_partsDB == null)
                {
                    m_partsDB = new PartsDB();
                }

                return m_partsDB;
            }
        }

        public WorkOrderDB WorkOrderDB
        {
            get
            {
                if(m_workOrderDB == null)
                {
                    m_workOrderDB = new WorkOrderDB();
                }

                return m_workOrderDB;
            }
        }

        public UserDB UserDB
        {
            get
            {
                if(m_userDB == null)
                {
                    m_userDB = new UserDB();
                }

                return m_userDB;
            }
        }

        public EquipmentSettingDB EquipmentSettingDB
        {
            get
            {
                if(m_equipmentSettingDB == null)
                {
                    m_equipmentSettingDB = new EquipmentSettingDB();
                }

                return m_equipmentSettingDB;
            }
        }

        #endregion

        public NoteHistoryDB()
        {
            m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
        }

        /// <summary>
        /// Creates missing tables before every open, then opens through RetryAction; the caller
        /// owns the returned open connection and disposes it with a using block.
        /// </summary>
        private SQLiteConnection GetOpenConnection()
        {
            DXDBSchema.CreateMissingTables(m_connectionString);
            SQLiteConnection con = new SQLiteConnection(m_connectionString);
            RetryAction(con.Open, "GetOpenConnection");
            return con;
        }

        /// <summary>
        /// Runs the action and retries on any exception. Trace: a first failure with numRetries 3
        /// sleeps 100 ms and the loop test drops the count to 2, then 1, then 0, so a fourth
        /// failure finds numRetries &lt;= 0 and rethrows; that gives at most four attempts and
        /// three waits.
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
                    action.Invoke();
                    return;
                }
                catch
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

        /// <summary>
        /// Makes the NoteHistory table match dxEqStatusTypeList, where a row is identified by
        /// noteType, userId, equipmentId and timeStamp. Returns true after commit and cache clear;
        /// on any exception it rolls back, logs and returns false, leaving the table as it was.
        /// </summary>
        public bool SyncEquipmentNoteHistory(List<NoteHistory> dxEqStatusTypeList)
        {
            using(var connection = GetOpenConnection())
            {
                var transaction = connection.BeginTransaction();

                try
                {
                    // Snapshot taken before any change; both loops compare against it, not against
                    // the table as it is being edited.
                    var localEquSetting = connection.Query<NoteHistory>("Select * from [NoteHistory]").ToList();

                    foreach(var item in dxEqStatusTypeList)
                    {
                        // An item counts as present only when NoteHistory.Equals matches a
                        // snapshot row; otherwise any row with the same four key fields is deleted
                        // and the item inserted, so a changed note replaces its old row rather
                        // than adding a second one.
                        if(!localEquSetting.Exists(t => t.Equals(item)))
                        {
                            string deleteSql = "DELETE FROM [NoteHistory] where noteType=@noteType AND userId = @userId AND equipmentId = @equipmentId AND timeStamp = @timeStamp";

                            string sql = "INSERT INTO [NoteHistory] ([noteType],[userId],[equipmentId],[partNumber],[workOrderNumber],[timeStamp],[notes]) VALUES (@noteType,@userId,@equipmentId,@partNumber,@workOrderNumber,@timeStamp,@notes)";
                            connection.Execute(deleteSql, new { noteType = item.noteType, userId = item.userId, equipmentId = item.equipmentId, timeStamp = item.timeStamp }, transaction);
                            connection.Execute(sql, item, transaction);
                        }
                    }

                    // Any local row missing from the list is deleted.
                    if(localEquSetting.Count > 0)
                    {
                        foreach(var item in localEquSetting)
                        {
                            // Only the four key fields are compared, so a snapshot row whose notes
                            // differ from the incoming item is not deleted here; the first loop
                            // has already replaced it.
                            if(!dxEqStatusTypeList.Exists(t => t.noteType == item.noteType && t.userId == item.userId && t.equipmentId == item.equipmentId && t.timeStamp == item.timeStamp))
                            {
                                string sql = "DELETE FROM [NoteHistory] where noteType=@noteType AND userId = @userId AND equipmentId = @equipmentId AND timeStamp = @timeStamp";
                                connection.Execute(sql, new { noteType = item.noteType, userId = item.userId, equipmentId = item.equipmentId, timeStamp = item.timeStamp }, transaction);
                            }
                        }
                    }

                    transaction.Commit();
                    // Cleared only after a successful commit, so the next GetAllNoteHistory
                    // reloads the committed rows.
                    DataCache.ClearCache(DataCache.CachedType.NoteHistory);
                    return true;
                }
                catch(Exception ex)
                {
                    transaction.Rollback();
                    Elleza.DX.Common.Logging.DXLogger.Exception(ex, "");
                }
            }

            return false;
        }

        // ReSharper disable once InconsistentNaming
        public List<NoteHistory> GetAllNoteHistory()
        {
            // A cached list is returned as is; the database is read only when the cache gives
            // null, and the loaded list becomes the new cache entry.
            List<NoteHistory> lstData = DataCache.GetList<NoteHistory>(DataCache.CachedType.NoteHistory);
            if(lstData != null)
                return lstData;

            // if we are here then we need to get latest data from db
            using(var connection = GetOpenConnection())
            {

                // The INNER JOIN drops note rows whose userId has no [User] row and fills
                // userFirstName and userLastName on the rest.
                List<NoteHistory> query = connection.Query<NoteHistory>("Select [NoteHistory].*, [User].userFirstName, [User].userLastName from [NoteHistory] INNER JOIN [User] ON [NoteHistory].userId = [User].userId ").ToList();
                DataCache.UpdateList(DataCache.CachedType.NoteHistory, query);
                return query;
            }
        }

        // ReSharper disable once InconsistentNaming
        public List<NoteHistory> GetNoteHistoryByEquipmentId(int p_equipmentId)
        {
            // ReSharper disable once InconsistentNaming
            List<NoteHistory> lstNoteHistory  = (GetAllNoteHistory().FindAll(x=>x.equipmentId == p_equipmentId)).ToList();
            if(lstNoteHistory == null)
                lstNoteHistory = new List<NoteHistory>();

            return lstNoteHistory;
        }

        // ReSharper disable once InconsistentNaming
        public void InsertNoteHistory(NoteHistory instance)
        {
            // A note with null or empty text is ignored and nothing is added.
            if(string.IsNullOrEmpty(instance.notes))
            {
                return;
            }

            List<NoteHistory> lstNoteHistory = GetAllNoteHistory();

            // Reset before the lookups so that a missing user, part or work order leaves an empty
            // string instead of whatever the caller had set.
            instance.userFirstName = string.Empty;
            instance.userLastName = string.Empty;
            instance.partNumber = string.Empty;
            instance.workOrderNumber = String.Empty;

            // get user info
            User user = UserDB.GetUserByID(instance.userId);
            if(user != null)
            {
                instance.userFirstName = user.userFirstName;
                instance.userLastName = user.userLastName;
            }

            // get Part Number
            CurrentEquipmentPart currentPart = EquipmentDB.GetAllCurrentEquipmentPart().Where(x => x.equipmentID == instance.equipmentId && x.currentlyActive == 1).FirstOrDefault();
            // currentPart is the first part row for this equipment with currentlyActive equal to
            // 1; with none, partNumber stays empty.
            if(currentPart != null)
            {
                instance.partNumber = currentPart.partNumber;
            }

            // get active Work Order Number
            // ReSharper disable once InconsistentNaming
            WorkOrder activeWorkOrder = WorkOrderDB.GetActiveWorkOrderByEquipmentId(instance.equipmentId);
            if(activeWorkOrder != null)
            {
                instance.workOrderNumber = activeWorkOrder.workOrderNumber;
            }

            // The enriched note is appended to the cached list and stored back through
            // DataCache.UpdateList; no SQL runs in this method.
            lstNoteHistory.Add(instance);
            DataCache.UpdateList(DataCache.CachedType.NoteHistory, lstNoteHistory);
        }

        /// <summary>
        /// Builds the list shown for one equipment: its notes newest first, filtered by
        /// NoteHistoryHelper against the chosen current user, part and work order and the
        /// time-frame setting, after which expired notes are pruned from the cache.
        /// </summary>
        public List<NoteHistory> GetNoteHistoryData(string p_equipmentId, string p_currentUser, string p_currentPartNumber, string p_currentWorkOrderNumber)
        {
            // int.Parse throws on a null or non-numeric id, before any lookup is made.
            int equipmentId = int.Parse(p_equipmentId); // convert the equipment id from string to int
            // The user flag accepts only TRUE or 1 in any case, while the part and work-order
            // flags also accept ON; so "on" turns on the part filter but not the user filter.
            bool displayCurrentUser = !String.IsNullOrEmpty(p_currentUser) && (p_currentUser.ToUpperInvariant().Equals("TRUE") || p_currentUser.ToUpperInvariant().Equals("1")); ;
            bool displayCurrentPartNumber = !String.IsNullOrEmpty(p_currentPartNumber) && (p_currentPartNumber.ToUpperInvariant().Equals("ON") || p_currentPartNumber.ToUpperInvariant().Equals("TRUE") || p_currentPartNumber.ToUpperInvariant().Equals("1"));
            bool displayCurrentWorkOrderNumber = !String.IsNullOrEmpty(p_currentWorkOrderNumber) && (p_currentWorkOrderNumber.ToUpperInvariant().Equals("ON") || p_currentWorkOrderNumber.ToUpperInvariant().Equals("TRUE") || p_currentWorkOrderNumber.ToUpperInvariant().Equals("1"));

            // Sorted by timeStamp descending, so the newest note comes first in what is passed to
            // the filter.
            var lstNoteHistoryAll = GetAllNoteHistory().Where(x => x.equipmentId == equipmentId).OrderByDescending(y => y.timeStamp).ToList();

            // get the settings from the database
            IEquipmentSetting setting = EquipmentSettingDB.GetEquipmentSettingByEquipmentAndSettingValue(equipmentId, ODIEquipmentSettings.ODINoteHistoryTimeFrame.ToString());

            User activeUser = null;
            CurrentEquipmentPart currentPart = null;
            WorkOrder activeWorkOrder = null;

            // Each lookup runs only when its flag is set; otherwise the value stays null and is
            // passed on as null.
            if(displayCurrentUser)
            {
                activeUser = UserDB.GetActiveUserByEquipmentId(equipmentId, true);
            }

            if(displayCurrentPartNumber)
            {
                currentPart = PartsDB.GetCurrentEquipmentPart(equipmentId);
            }

            if(displayCurrentWorkOrderNumber)
            {
                activeWorkOrder = WorkOrderDB.GetActiveWorkOrderByEquipmentId(equipmentId);
            }

            // With no setting, a null value is passed. Expired notes are removed from the
            // cache only after the filtered result has been built, so that result is not affected.
            List<NoteHistory> lstNoteHistoryData = NoteHistoryHelper.FilterNoteHistoryData(lstNoteHistoryAll, displayCurrentUser, activeUser, displayCurrentPartNumber, currentPart, displayCurrentWorkOrderNumber, activeWorkOrder, DateTime.Now, setting != null ? setting.SettingValue : null);
            removeExpiredNotesFromCache(equipmentId);

            return lstNoteHistoryData;
        }

        /// <summary>
        /// Drops expired notes of one equipment from the cached list; the table is not touched.
        /// </summary>
        private void removeExpiredNotesFromCache(int equipmentId)
        {
            List<NoteHistory> lstExpiredNotes = RemoveExpiredNotes(equipmentId, GetNoteHistoryByEquipmentId(equipmentId), DateTime.Now);
            // Except removes items equal to an expired note under NoteHistory equality and, being
            // a set operation, also collapses duplicate entries in what remains.
            List<NoteHistory> lstAllNoteHistory = GetAllNoteHistory();

            // Now remove these items from the in-memory list.
            lstAllNoteHistory = lstAllNoteHistory.Except(lstExpiredNotes).ToList();

            // ReSharper disable once InconsistentNaming
            DataCache.UpdateList(DataCache.CachedType.NoteHistory, lstAllNoteHistory);
        }

        /// <summary>
        /// Returns the notes older than the equipment's time-frame setting, read as hours; the
        /// result is empty when the input is empty, the setting is absent, or its value is not an
        /// integer.
        /// </summary>
        private List<NoteHistory> RemoveExpiredNotes(int p_equipmentId, List<NoteHistory> lstNoteHistory, DateTime p_dtNow)
        {
            List<NoteHistory> lstExpiredNotes = new List<NoteHistory>();

            // ReSharper disable once InconsistentNaming
            IEquipmentSetting NoteExpirySetting = EquipmentSettingDB.GetEquipmentSettingByEquipmentAndSettingValue(p_equipmentId, ODIEquipmentSettings.ODINoteHistoryTimeFrame.ToString());
            if((lstNoteHistory.Count > 0) && (NoteExpirySetting != null))
            {
                if(String.IsNullOrEmpty(NoteExpirySetting.SettingValue))
                {
                    // An empty value is written back onto the setting object as 8 hours before it
                    // is parsed.
                    NoteExpirySetting.SettingValue = "8"; // default auto expiry value
                }

                int iNoteExpirySetting = 0;
                if(int.TryParse(NoteExpirySetting.SettingValue, out iNoteExpirySetting))
                {
                    // Example: p_dtNow 12:00 with value 8 gives a cutoff of 04:00; a note at 03:59
                    // is expired and one at exactly 04:00 is not, since the test below is strict.
                    // A negative value puts the cutoff in the future.
                    DateTime dtMinDateTime = p_dtNow.AddHours(-iNoteExpirySetting);

                    List<NoteHistory> lstExpired = lstNoteHistory.Where(x => (x.timeStamp < dtMinDateTime)).ToList();
                    if((lstExpired != null) && (lstExpired.Count > 0))
                    {
                        lstExpiredNotes.AddRange(lstExpired);
                    }
                }
            }

            return lstExpiredNotes;
        }
    }
}
