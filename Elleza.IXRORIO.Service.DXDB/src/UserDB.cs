/*
 * Keeps a local SQLite copy of users, user-group links and user-to-equipment assignments, and
 * answers lookups on them, serving the user and user-equipment lists from DataCache when present.
 * The Sync methods bring each table in line with a supplied list inside one transaction, and
 * SyncUsers and SyncUserEquipments then clear the matching cache entry. SetUserStartEnd records
 * log-on and log-off by changing only the cached user-equipment list and queueing UserEvent upload
 * requests. Active-user queries treat an equipment's row with reasonType 1 in that cached list as
 * its current user. Each database access here goes through GetOpenConnection, which creates
 * missing tables and opens the connection through RetryAction.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Threading;
using Dapper;
using Devart.Data.SQLite;
using Newtonsoft.Json;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXCommon.CurrentData;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using User = Elleza.IXRORIO.Service.DXDB.Entities.User;
using User_UserGroup = Elleza.IXRORIO.Service.DXDB.Entities.User_UserGroup;
using User_Equipment = Elleza.IXRORIO.Service.DXDB.Entities.User_Equipment;

namespace Elleza.IXRORIO.Service.DXDB
{
    public class UserDB
    {
        private string m_connectionString = "";

        public UserDB()
        {
            // Reads the SQLLiteDB entry from the application configuration; if that entry is
            // missing, the indexer returns null and reading ConnectionString throws.
            m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
        }

        public UserDB(string p_connectionString)
        {
            m_connectionString = p_connectionString;
        }

        /// <summary>
        /// Replaces the whole User table with dxUserList: every row is deleted, then each list
        /// entry is inserted, all in one transaction, so an empty list leaves the table empty. The
        /// user cache is cleared only after the commit; any error rolls back, is logged and gives
        /// false.
        /// </summary>
        public bool SyncUsers(List<Entities.User> dxUserList)
        {
            using (var conn = GetOpenConnection())
            {
                var trans = conn.BeginTransaction();
                try
                {
                    //Get existing User
                    var lstUserExistingFromDB = conn.Query<Entities.User>("Select * from [User]").ToList();

                    //Update DX DB User Table
                    conn.Execute("delete from [User]", trans);

                    string addUserQuery1 = @"insert into [User] (UserId, [UserName], [UserFirstName], [UserLastName], [UserPassword],[TranslationId],[StatusId],[UserTypeId]) ";
                    string addUserQuery2 = @"values (@userId, @userName,@userFirstName, @userLastName, @userPassword, @translationId, @statusId, @userTypeId)";

                    string addUserQuery = addUserQuery1 + addUserQuery2;

                    //Add user to Local DX DB
                    foreach (var user in dxUserList)
                    {
                        // Dapper fills each @ parameter from the user entity's property of the
                        // same name.
                        conn.Execute(addUserQuery, user, trans);
                    }

                    trans.Commit();

                    DataCache.ClearCache(DataCache.CachedType.User);
                    return true;
                }
                catch (Exception e)
                {
                    trans.Rollback();
                    DXLogger.Exception(e);
                }
            }
            return false;
        }

        /// <summary>
        /// Merges dxUserUserGroupList into User_UserGroup: an entry with no equal existing row
        /// replaces the row with its userUserGroupId, and existing rows whose id is absent from the
        /// list are deleted. For example, existing ids {1, 2} and incoming {2 changed, 3} rewrite
        /// 2, add 3 and remove 1.
        /// </summary>
        public bool SyncUserUserGroups(List<Entities.User_UserGroup> dxUserUserGroupList)
        {
            using (var conn = GetOpenConnection())
            {
                var trans = conn.BeginTransaction();
                try
                {
                    //Get existing User UserGroup
                    var lstUserUserGroupFromExistingDB = conn.Query<Entities.User_UserGroup>("Select * from [User_UserGroup]").ToList();

                    //Replace User UserGroup entries that are new or changed
                    foreach (var user in dxUserUserGroupList)
                    {
                        // Equals decides what counts as unchanged; an entry equal to an existing
                        // row causes no write.
                        if (!lstUserUserGroupFromExistingDB.Exists(t => t.Equals(user)))
                        {
                            string deleteUserQuery = "DELETE FROM [User_UserGroup] where userUserGroupId=@userUserGroupId";

                            string addUserQuery1 = @"insert into User_UserGroup ([userUserGroupId], [userGroupId], [userId]) ";
                            string addUserQuery2 = @"values (@userUserGroupId, @userGroupId, @userId)";

                            string addUserQuery = addUserQuery1 + addUserQuery2;

                            // Deleting first lets a changed entry overwrite its old row, and a new
                            // entry insert without a duplicate id.
                            conn.Execute(deleteUserQuery, new { userUserGroupId = user.userUserGroupId }, trans);
                            conn.Execute(addUserQuery, user, trans);
                        }
                    }

                    //delete extra user from from DXDB
                    //This will only delete existing User which are not there in Fetched user.
                    if (lstUserUserGroupFromExistingDB.Count > 0)
                    {
                        foreach (var user in lstUserUserGroupFromExistingDB)
                        {
                            if (!dxUserUserGroupList.Exists(t => t.userUserGroupId == user.userUserGroupId))
                            {
                                string deleteUserQuery = "DELETE FROM [User_UserGroup] where userUserGroupId=@userUserGroupId";

                                conn.Execute(deleteUserQuery, new { userUserGroupId = user.userUserGroupId }, trans);
                            }
                        }
                    }

                    trans.Commit();
                    return true;
                }
                catch (Exception e)
                {
                    trans.Rollback();
                    DXLogger.Exception(e);
                }
            }
            return false;
        }
        /// <summary>
        /// Works like SyncUserUserGroups, but a new or changed entry first deletes every row for
        /// its equipmentId and reasonType, whatever the userId. Each equipment and reason therefore
        /// keeps only the incoming user: existing (user 5, equipment 10, reason 1) and incoming
        /// (user 7, equipment 10, reason 1) leave only user 7's row.
        /// </summary>
        public bool SyncUserEquipments(List<Entities.User_Equipment> dxUserEquipmentList)
        {

            using (var conn = GetOpenConnection())
            {
                var trans = conn.BeginTransaction();
                try
                {
                    //Get existing User Equipment
                    var lstUserEquipmentFromExistingDB = conn.Query<User_Equipment>("Select * from User_Equipment").ToList();

                    //Replace User Equipment entries that are new or changed
                    foreach (var ue in dxUserEquipmentList)
                    {
                        if (!lstUserEquipmentFromExistingDB.Exists(t => t.Equals(ue)))
                        {
                            string deleteUserQuery = "delete from User_Equipment where equipmentId=@equipmentId and reasonType=@reasonType";

                            conn.Execute(deleteUserQuery, new { equipmentId = ue.equipmentId, reasonType = ue.reasonType }, trans);

                            string addEquipmentQuery = "insert into User_Equipment (userId, equipmentId, reasonType, timeStamp) values (@userId, @equipmentId, @reasonType, @timeStamp)";

                            conn.Execute(addEquipmentQuery, ue, trans);
                        }
                    }

                    //delete extra user from from DXDB
                    //This will only delete existing User which are not there in Fetched user.
                    if (lstUserEquipmentFromExistingDB.Count > 0)
                    {
                        foreach (var ue in lstUserEquipmentFromExistingDB)
                        {
                            // An existing row is kept when any incoming entry has the same userId,
                            // equipmentId and reasonType, whatever its timeStamp.
                            if (!dxUserEquipmentList.Exists(t => t.userId == ue.userId && t.equipmentId == ue.equipmentId && t.reasonType == ue.reasonType))
                            {
                                // Deletes by userId, equipmentId and reasonType, matched the same
                                // way, so a row just reinserted with a new timeStamp is kept.
                                string deleteUserQuery = "delete from User_Equipment where userId=@userId and equipmentId=@equipmentId and reasonType=@reasonType";

                                conn.Execute(deleteUserQuery, new { userId = ue.userId, equipmentId = ue.equipmentId, reasonType = ue.reasonType }, trans);
                            }
                        }
                    }

                    trans.Commit();
                    DataCache.ClearCache(DataCache.CachedType.UserEquipment);
                    return true;
                }
                catch (Exception e)
                {
                    trans.Rollback();
                    DXLogger.Exception(e);
                }
                return false;
            }
        }

        /// <summary>
        /// Matches names case-insensitively over the cached user list; when nothing matches, it
        /// returns the userId of a newly built User instead of failing.
        /// </summary>
        public int GetUserIDByName(string userName = "DXService")
        {
            var user = GetAllUsers().Where(x => x.userName.ToLowerInvariant().Equals(userName.ToLowerInvariant())).FirstOrDefault();
            if (user == null) user = new Entities.User();

            return user.userId;
        }
        /// <summary>
        /// Same lookup, fixed to DXService; a new empty User stands in when that user is absent, so
        /// null is not returned.
        /// </summary>
        public virtual User GetDefaultDXUser()
        {
            var userName = "DXService";

            var user = GetAllUsers().Where(x => x.userName.ToLowerInvariant().Equals(userName.ToLowerInvariant())).FirstOrDefault();
            if (user == null) user = new Entities.User();
            return user;
        }

        /// <summary>
        /// Returns null when no cached user has this id.
        /// </summary>
        public User GetUserByID(int id)
        {
            return GetAllUsers().Where(x => x.userId == id).FirstOrDefault();
        }

        /// <summary>
        /// Runs outside any transaction and clears the user cache even when no row matched; returns
        /// true only if at least one row was updated.
        /// </summary>
        public bool ChangePassword(User user)
        {
            using (var conn = GetOpenConnection())
            {
                string updateQuery = "Update User set userPassword = @userPassword where userId=@userId";

                var updatedRowCount = conn.Execute(updateQuery, new { userPassword = user.userPassword, userId = user.userId });
                DataCache.ClearCache(DataCache.CachedType.User);
                return (updatedRowCount > 0);
            }
        }

        /// <summary>
        /// Cache first: the cached list is returned when present. Otherwise every user is loaded,
        /// sorted by userName and stored in DataCache, so later calls skip the database until the
        /// cache is cleared.
        /// </summary>
        public virtual List<Entities.User> GetAllUsers()
        {
            var lstUsers = DataCache.GetList<Entities.User>(DataCache.CachedType.User);

            if (lstUsers != null)
                return lstUsers;

            using (var conn = GetOpenConnection())
            {
                var selectQuery = @"Select * from [User]";

                var users = conn.Query<Entities.User>(selectQuery).ToList();


                if (users != null && users.Count > 0)
                    users = users.OrderBy(x => x.userName).ToList();


                DataCache.UpdateList(DataCache.CachedType.User, users);

                return users;

            }
        }

        /// <summary>
        /// Cache first like GetAllUsers, but unsorted; SetUserStartEnd writes its changes into this
        /// cached list, so results can differ from the table until the cache is cleared.
        /// </summary>
        public virtual List<Entities.User_Equipment> GetAllUserEquipment()
        {
            var lstUserEquipment = DataCache.GetList<Entities.User_Equipment>(DataCache.CachedType.UserEquipment);

            if (lstUserEquipment != null)
                return lstUserEquipment;

            using (var conn = GetOpenConnection())
            {
                var selectQuery = @"Select * from [User_Equipment]";

                var userEquipment = conn.Query<Entities.User_Equipment>(selectQuery).ToList();

                DataCache.UpdateList(DataCache.CachedType.UserEquipment, userEquipment);

                return userEquipment;
            }
        }


        /// <summary>
        /// Not cached: each call reads the table again.
        /// </summary>
        public List<User_UserGroup> GetAllUserUserGroups()
        {
            using (var conn = GetOpenConnection())
            {
                var selectQuery = @"Select * from [User_UserGroup]";

                var userUserGroups = conn.Query<User_UserGroup>(selectQuery).ToList();

                if (userUserGroups == null)
                    userUserGroups = new List<User_UserGroup>();

                return userUserGroups;
            }
        }

        /// <summary>
        /// With no default user, so an empty User comes back when no one is active.
        /// </summary>
        public Entities.User GetActiveUserByEquipmentId(int p_equipmentId)
        {
            return GetActiveUserByEquipmentId(p_equipmentId, false);
        }
        /// <summary>
        /// The first row for the equipment with reasonType 1 is the active assignment. A positive
        /// userId resolves to the cached user, or to a new User with only userId set if that id is
        /// not in the list. With no such row, or a userId of zero or below, the result is the
        /// DXService user when p_loadDefaultuser is true, else an empty User.
        /// </summary>
        public Entities.User GetActiveUserByEquipmentId(int p_equipmentId, bool p_loadDefaultuser = false)
        {
            User userObj = new User();

            var lstUserEquipment = GetAllUserEquipment();
            var userEqpObj = lstUserEquipment.Where(x => x.equipmentId == p_equipmentId && x.reasonType == 1).FirstOrDefault();

            if (userEqpObj != null && userEqpObj.userId > 0)
            {
                var lstUesers = GetAllUsers();
                var matchingUser = lstUesers.Where(x => x.userId == userEqpObj.userId).FirstOrDefault();

                if (matchingUser != null)
                    userObj = matchingUser;
                else
                    userObj.userId = userEqpObj.userId;
            }
            else
            {
                if (p_loadDefaultuser)
                    userObj = GetDefaultDXUser();
            }

            return userObj;
        }

        /// <summary>
        /// Returns the minutes since the active assignment's timeStamp, formatted with the current
        /// culture: 90 seconds gives 1.5. Returns an empty string when the equipment has no
        /// reasonType 1 row.
        /// </summary>
        public string GetActiveUserLoggedOnTime(int p_equipmentId)
        {

            var lstUserEquipment = GetAllUserEquipment();
            var userEqpObj = lstUserEquipment.Where(x => x.equipmentId == p_equipmentId && x.reasonType == 1).FirstOrDefault();
            if (userEqpObj == null)
            {
                return string.Empty;
            }

            var timeDiff = DateTime.Now - userEqpObj.timeStamp;

            return timeDiff.TotalMinutes.ToString();
        }
        /// <summary>
        /// statusAction 1 logs userId on to each equipment and 0 logs it off; any other value
        /// changes nothing and still returns true. Only the cached user-equipment list and the
        /// upload queue change, since the User_Equipment table is written only by
        /// SyncUserEquipments.
        /// </summary>
        public bool SetUserStartEnd(List<int> equipmentIds, int userId, int statusAction)
        {
            using (GetOpenConnection())
            {
                try
                {
                    var ueList = new List<UserEvent>();

                    //Get existing Data
                    var cachedList = GetAllUserEquipment();

                    foreach (var equipmentId in equipmentIds)
                    {
                        // Takes the first cached row for the equipment of any reasonType, so a
                        // log-on replaces whatever assignment it finds.
                        var userEqp = cachedList.Where(x => x.equipmentId == equipmentId).FirstOrDefault();

                        if (statusAction == 1)
                        {
                            if (userEqp != null)
                            {
                                //Log off previous user vefore start for current user
                                cachedList.Remove(userEqp);
                                // The log-off event is stamped 0.1 s before now, so it comes
                                // before the log-on event that follows. This also happens when the
                                // same user logs on again.
                                ueList.Add(new UserEvent { userId = userEqp.userId, equipmentId = userEqp.equipmentId, statusAction = 0, timeStamp = new DateTimeOffset(DateTime.Now.AddSeconds(-0.1)), ClientGUID = Guid.NewGuid()});
                            }

                            //Log on for current user
                            cachedList.Add(new User_Equipment { userId = userId, equipmentId = equipmentId, reasonType = 1, timeStamp = DateTimeOffset.Now.DateTime });
                            ueList.Add(new UserEvent { userId = userId, equipmentId = equipmentId, statusAction = 1, timeStamp = DateTimeOffset.Now, ClientGUID = Guid.NewGuid()});
                        }
                        else if (statusAction == 0)
                        {
                            // The row is removed only if it belongs to this user, but the log-off
                            // event is queued in every case.
                            if (userEqp != null && userEqp.userId == userId)
                            {
                                cachedList.Remove(userEqp);
                            }
                            ueList.Add(new UserEvent { userId = userId, equipmentId = equipmentId, statusAction = 0, timeStamp = DateTimeOffset.Now, ClientGUID = Guid.NewGuid()});
                        }
                    }
                    // Events are queued only after the loop ends, so an exception inside the loop
                    // queues none of them.
                    ueList.ForEach(x => UploadQueueHelper.InsertRequest(x));

                    // Writes the changed list back so that active-user lookups see the change at
                    // once.
                    DataCache.UpdateList(DataCache.CachedType.UserEquipment, cachedList);

                    return true;
                }
                catch (Exception ex)
                {
                    DXLogger.Exception(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Creates missing tables on every call, then opens with retries; the caller owns the
        /// returned connection and must dispose it.
        /// </summary>
        private SQLiteConnection GetOpenConnection()
        {
            DXDBSchema.CreateMissingTables(m_connectionString);
            var conn = new SQLiteConnection(m_connectionString);
            RetryAction(conn.Open, "GetOpenConnection");
            return conn;
        }

        /// <summary>
        /// Runs action up to four times: attemptsLeft starts at 3 and drops after each failed try,
        /// with 100 ms between tries, so the worst case waits about 300 ms before rethrowing the
        /// fourth failure. The loop ends only on success or on that rethrow.
        /// </summary>
        public static void RetryAction(Action action, string actionName)
        {
            var attemptsLeft = 3;
            const int msecondsToWait = 100;

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            do
            {
                try
                {
                    action.Invoke();
                    break; // success!
                }
                catch (Exception)
                {
                    // Reached with 0 only after three earlier failures.
                    if (attemptsLeft <= 0)
                    {
                        throw;
                    }
                    Thread.Sleep(msecondsToWait);
                }
            } while (attemptsLeft-- > 0);
        }

        /// <summary>
        /// Covers every equipment known to EquipmentDB.
        /// </summary>
        public List<EquipmentCurrentUserData> GetCurrentUser()
        {
            return GetCurrentUser(null);
        }
        /// <summary>
        /// Only equipment whose active user has a non-empty userName gets an entry; no default user
        /// is substituted. Duplicate ids in p_lstEquipmentIds give duplicate entries.
        /// </summary>
        public List<EquipmentCurrentUserData> GetCurrentUser(IEnumerable<int> p_lstEquipmentIds)
        {
            var lstEquipmentUserData = new List<EquipmentCurrentUserData>();

            if (p_lstEquipmentIds == null)
            {
                //Will receive information for all existing equipments.
                EquipmentDB equipmentDB = new EquipmentDB(m_connectionString);
                // Distinct keeps one id per equipment even when it has several status rows.
                p_lstEquipmentIds = equipmentDB.GetAllEquipmentsGeneralStatuses().Select(t => t.equipmentID).Distinct();
            }
            foreach (int equipmentId in p_lstEquipmentIds)
            {
                string userName = GetActiveUserByEquipmentId(equipmentId).userName;
                if (!string.IsNullOrEmpty(userName))
                {
                    lstEquipmentUserData.Add(new EquipmentCurrentUserData { EquipmentId = equipmentId, ActiveUserName = userName });
                }
            }

            return lstEquipmentUserData;
        }
    }
}
