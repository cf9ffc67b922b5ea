/*
 * Mirrors centrally supplied custom commands, per-equipment current commands and command
 * assignments into the local SQLite database, and serves them back to callers. Each Sync method
 * reads the current table, deletes and reinserts every incoming row that differs from what is
 * stored, deletes stored rows whose key is absent from the incoming list, and commits all of it as
 * one transaction. Current custom commands are also kept in DataCache; GetAllCurrentCustomCommand
 * fills the cache from the table on a miss, and SyncCurrentCustomCommand clears it so the next
 * read reloads. SendCustomCommandNotes records a note locally, updates the cached current-command
 * list in memory and queues the note for upload.
 */
using Dapper;
using Devart.Data.SQLite;
using Newtonsoft.Json.Linq;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXCommon.CurrentData;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using CustomCommand = Elleza.IXRORIO.Service.DXDB.Entities.CustomCommand;
using CustomCommandAssignment = Elleza.IXRORIO.Service.DXDB.Entities.CustomCommandAssignment;
using CustomCommandData = Elleza.IXRORIO.Service.DXDB.Entities.CustomCommandData;

namespace Elleza.IXRORIO.Service.DXDB
{
	/// <summary>
	/// This class provides access to the local database for CustomCommands
	/// </summary>
	public class CustomCommandDB
	{
		/// <summary>
		/// Set once by a constructor and handed to DXDBSchema, SQLiteConnection and EquipmentDB, so
		/// all of them work against the same database.
		/// </summary>
		readonly string m_connectionString;
		UserDB m_userDB = null;
		/// <summary>
		/// Created on first use, so a UserDB is only built when SendCustomCommandNotes needs the
		/// active user.
		/// </summary>
		private UserDB UserDB
		{
			get
			{
				if (m_userDB == null)
				{
					m_userDB = new UserDB();
				}
				return m_userDB;
			}
		}
		NoteHistoryDB m_noteHistoryDB = null;
		/// <summary>
		/// Created on first use with the default constructor, so it reads the configured SQLLiteDB
		/// connection string rather than the one given to this instance.
		/// </summary>
		public NoteHistoryDB NoteHistoryDB
		{
			get
			{
				if (m_noteHistoryDB == null)
				{
					m_noteHistoryDB = new NoteHistoryDB();
				}
				return m_noteHistoryDB;
			}
		}

		/// <summary>
		/// DXDB constructor
		/// </summary>
		public CustomCommandDB()
		{
			// Throws if the configuration has no SQLLiteDB entry, because the indexer then returns
			// null.
			m_connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
		}

		/// <summary>
		/// DXDB constructor
		/// </summary>
		/// <param name="p_connectionString"></param>
		public CustomCommandDB(string p_connectionString)
		{
			m_connectionString = p_connectionString;
		}

		/// <summary>
		/// Inserts, updates deletes the CustomCommands
		/// </summary>
		/// <param name="dxCustomCommandist"></param>
		/// <returns></returns>
		public bool SyncCustomCommand(List<CustomCommand> dxCustomCommandist)
		{

			using (SQLiteConnection conn = GetOpenConnection())
			{
				SQLiteTransaction transaction = conn.BeginTransaction();
				try
				{
					// Loaded once before the loop and never refreshed, so every comparison below
					// is against the table as it was when the transaction began.
					List<CustomCommand> existList = conn.Query<CustomCommand>("Select * from [CustomCommand]").ToList();
					foreach (CustomCommand CustomCommand in dxCustomCommandist)
					{
						// Whether a row counts as unchanged depends on the entity's Equals. The
						// row is deleted by id and then inserted, so an incoming item with the
						// same id as a stored row replaces it. Duplicate ids in the incoming list
						// end with the last one's values.
						if (!existList.Exists(t => t.Equals(CustomCommand)))
						{

							var delSql = "DELETE FROM [CustomCommand] where customCommandId = @customCommandId";
							conn.Execute(delSql, new { customCommandId = CustomCommand.customCommandId }, transaction);

							var sql = @"INSERT INTO [CustomCommand] ([customCommandId],[commandIdentifier] ,[commandDescription]) VALUES (@customCommandId,@commandIdentifier ,@commandDescription)";

							conn.Execute(sql, CustomCommand, transaction);

						}
					}

					// The removal pass checks every existing row, so if the central list swaps
					// one id for another while keeping the same count, the old row is deleted.
					if (existList.Count > 0)
					{
						foreach (CustomCommand CustomCommand in existList)
						{
							// An empty incoming list therefore deletes every stored row.
							if (!dxCustomCommandist.Exists(t => t.customCommandId == CustomCommand.customCommandId))
							{
								var delSql = "DELETE FROM [CustomCommand] where customCommandId = @customCommandId";
								conn.Execute(delSql, new { customCommandId = CustomCommand.customCommandId }, transaction);
							}
						}

					}
					transaction.Commit();
					return true;
				}
				catch (Exception ex)
				{
					transaction.Rollback();
					DXLogger.Exception(ex, "");
				}

			}
			// Reached only after a failure has been rolled back and logged, for example when the
			// incoming list is null and the foreach throws.
			return false;

		}

		/// <summary>
		/// Inserts, updates deletes the CurrentCustomCommand
		/// </summary>
		/// <param name="dxCurrentCustomCommandist"></param>
		/// <returns></returns>
		public bool SyncCurrentCustomCommand(List<CurrentCustomCommand> dxCurrentCustomCommandist)
		{

			using (SQLiteConnection conn = GetOpenConnection())
			{
				SQLiteTransaction transaction = conn.BeginTransaction();
				try
				{
					// Rows are keyed by the pair (equipmentId, customCommandId), both in the
					// delete before each insert and in the removal pass below.
					List<CurrentCustomCommand> existList = conn.Query<CurrentCustomCommand>("Select * from [CurrentCustomCommand]").ToList();
					foreach (CurrentCustomCommand currentCustomCommand in dxCurrentCustomCommandist)
					{
						if (!existList.Exists(t => t.Equals(currentCustomCommand)))
						{

							var delSql = "DELETE FROM [CurrentCustomCommand] where equipmentId = @equipmentId AND customCommandId = @customCommandId ";
							conn.Execute(delSql, new { equipmentId = currentCustomCommand.equipmentId, customCommandId = currentCustomCommand.customCommandId }, transaction);

							var sql = @"INSERT INTO [CurrentCustomCommand] ([equipmentId] ,[customCommandId] ,[timeStamp], [notes], [active]) VALUES (@equipmentId, @customCommandId, @timeStamp, @notes, @active)";

							conn.Execute(sql, currentCustomCommand, transaction);

						}
					}

					// Removal checks every existing row, so a same-size list with different
					// keys does not keep stale rows.
					if (existList.Count > 0)
					{
						foreach (CurrentCustomCommand currentCustomCommand in existList)
						{
							if (!dxCurrentCustomCommandist.Exists(t => t.equipmentId == currentCustomCommand.equipmentId && t.customCommandId == currentCustomCommand.customCommandId))
							{
								var delSql = "DELETE FROM [CurrentCustomCommand] where equipmentId = @equipmentId AND customCommandId = @customCommandId ";
								conn.Execute(delSql, new { equipmentId = currentCustomCommand.equipmentId, customCommandId = currentCustomCommand.customCommandId }, transaction);
							}
						}

					}

					// The cache is cleared only after a successful commit, so a rollback leaves
					// the cached list untouched and the next GetAllCurrentCustomCommand reloads it
					// from the committed table.
					transaction.Commit();
					DataCache.ClearCache(DataCache.CachedType.CurrentCustomCommand);
					return true;
				}
				catch (Exception ex)
				{
					transaction.Rollback();
					DXLogger.Exception(ex, "");
				}

			}
			return false;

		}

		/// <summary>
		/// Inserts, updates deletes the CustomCommandAssignment
		/// </summary>
		/// <param name="dxCustomCommandAssignmentList"></param>
		/// <returns></returns>
		public bool SyncCustomCommandAssignment(List<CustomCommandAssignment> dxCustomCommandAssignmentList)
		{

			using (SQLiteConnection conn = GetOpenConnection())
			{
				SQLiteTransaction transaction = conn.BeginTransaction();
				try
				{
					// Same delete-then-insert pattern, keyed by (customCommandId, equipmentId). No
					// cache is cleared here, because GetAllCustomCommandAssignment always reads
					// the table.
					List<CustomCommandAssignment> existList = conn.Query<CustomCommandAssignment>("Select * from [CustomCommandAssignment]").ToList();
					foreach (CustomCommandAssignment CustomCommandAssignment in dxCustomCommandAssignmentList)
					{
						if (!existList.Exists(t => t.Equals(CustomCommandAssignment)))
						{

							var delSql = "DELETE FROM [CustomCommandAssignment] where customCommandId = @customCommandId AND equipmentId = @equipmentId ";
							conn.Execute(delSql, new { customCommandId = CustomCommandAssignment.customCommandId, equipmentId = CustomCommandAssignment.equipmentId }, transaction);

							var sql = @"INSERT INTO [CustomCommandAssignment] ([customCommandId],[equipmentId]) VALUES (@customCommandId ,@equipmentId)";

							conn.Execute(sql, CustomCommandAssignment, transaction);

						}
					}

					// With nothing stored there is nothing to remove, so this pass is skipped.
					if (existList.Count > 0)
					{
						foreach (CustomCommandAssignment CustomCommandAssignment in existList)
						{
							if (!dxCustomCommandAssignmentList.Exists(t => t.customCommandId == CustomCommandAssignment.customCommandId && t.equipmentId == CustomCommandAssignment.equipmentId))
							{
								var delSql = "DELETE FROM [CustomCommandAssignment] where customCommandId = @customCommandId AND equipmentId = @equipmentId";
								conn.Execute(delSql, new { customCommandId = CustomCommandAssignment.customCommandId, equipmentId = CustomCommandAssignment.equipmentId }, transaction);
							}
						}

					}
					transaction.Commit();
					return true;
				}
				catch (Exception ex)
				{
					transaction.Rollback();
					DXLogger.Exception(ex, "");
				}

			}
			return false;

		}

		#region CustomCommandData
		/// <summary>
		/// Gets all CustomCommandData
		/// </summary>
		/// <returns></returns>
		public List<CustomCommandData> GetAllCustomCommandData()
		{
			using (SQLiteConnection conn = GetOpenConnection())
			{
				// The FROM list has no join condition, so every equipment id is paired with every
				// custom command: 3 equipment rows and 4 commands give 12 results.
				return conn.Query<CustomCommandData>(
					$@"SELECT
                            [Equipment].EquipmentID as EquipmentId,
                            [CustomCommand].*
                        FROM
                            [Equipment], 
                            [CustomCommand]
                        ").ToList();
			}
		}
		#endregion CustomCommandData

		#region CurrentCustomCommand



		/// <summary>
		/// Gets all CurrentCustomCommands
		/// </summary>
		/// <returns></returns>
		public virtual List<CurrentCustomCommand> GetAllCurrentCustomCommand()
		{


			// A non-null cached list is returned as is, even when it is empty; only a null result
			// falls through to the database.
			List<CurrentCustomCommand> list = DataCache.GetList<CurrentCustomCommand>(DataCache.CachedType.CurrentCustomCommand);

			//-->If available then presents cached CurrentCustomCommands
			if (list != null)
				return list;

			//-->If there is no cached CurrentCustomCommands then it will be called from database
			using (SQLiteConnection conn = GetOpenConnection())
			{
				var querySql = $@"SELECT * FROM [CurrentCustomCommand]";
				List<CurrentCustomCommand> currentCustomCommandList = conn.Query<CurrentCustomCommand>(querySql).ToList();
				// Stores the list just read so later calls, including the per-equipment lookups
				// below, are answered from the cache.
				DataCache.UpdateList(DataCache.CachedType.CurrentCustomCommand, currentCustomCommandList);
				return currentCustomCommandList;
			}
		}

		/// <summary>
		/// Gets the latest CurrentCustomCommand for the rig
		/// </summary>
		/// <param name="p_equipmentId"></param>
		/// <returns></returns>
		public CurrentCustomCommand GetCurrentCustomCommand(int p_equipmentId)
		{

			// Only the first active row for the equipment is used. When there is none, a new empty
			// object is returned instead of null, and GetCurrentCustomCommandData skips it by its
			// customCommandId > 0 test.
			CurrentCustomCommand currentCustomCommand = GetAllCurrentCustomCommand().Where(x => x.equipmentId == p_equipmentId && x.active == true).FirstOrDefault();
			if (currentCustomCommand == null)
				currentCustomCommand = new CurrentCustomCommand();

			return currentCustomCommand;
		}

		/// <summary>
		/// Gets the CurrentCustomCommands Notes for the rig
		/// </summary>
		/// <param name="p_equipmentId"></param>
		/// <returns></returns>
		public string GetCurrentCustomCommandNotes(int p_equipmentId)
		{

			CurrentCustomCommand currentCustomCommand = GetAllCurrentCustomCommand().Where(x => x.equipmentId == p_equipmentId && x.active == true).FirstOrDefault();
			if (currentCustomCommand == null)
				currentCustomCommand = new CurrentCustomCommand();

			// With no active row this returns the notes of the empty placeholder object.
			return currentCustomCommand.notes;
		}

		/// <summary>
		/// Sends CustomCommands to DXS
		/// </summary>
		/// <param name="p_equipmentId"></param>
		/// <param name="p_customCommandIdentifier"></param>
		/// <param name="p_notes"></param>
		public void SendCustomCommandNotes(int p_equipmentId, string p_customCommandIdentifier, string p_notes)
		{
			try
			{
				using (SQLiteConnection conn = GetOpenConnection())
				{
					//-->gets customCommandId by customCommandIdentifier
					var query = $@"SELECT * FROM [CustomCommand] where commandIdentifier = @commandIdentifier";
					// If no command has this identifier, customCommand is null and reading its
					// customCommandId below throws. The catch at the end then logs it, and no note
					// history, upload request or cache change is made.
					CustomCommand customCommand = conn.Query<CustomCommand>(query, new { commandIdentifier = p_customCommandIdentifier }).FirstOrDefault();

					//-->gets userId from currently active user in the rigId
					DateTime customCommandNoteTimeStamp = DateTime.Now;
					// One timestamp is shared by the note, the history row and the current
					// command. The note is marked inactive when p_notes is null or empty. The
					// history row is inserted before the cache list is rebuilt and the upload
					// request is queued, so a failure in those later steps leaves it written.
					int userId = UserDB.GetActiveUserByEquipmentId(p_equipmentId, true).userId;

					//-->creates CustomCommandNotes
					CustomCommandNotes customCommandNotes = new CustomCommandNotes()
					{
						equipmentId = p_equipmentId,
						customCommandId = customCommand.customCommandId,
						timeStamp = customCommandNoteTimeStamp,
						Notes = p_notes,
						active = (string.IsNullOrEmpty(p_notes)) ? false : true,
						userId = userId,
					};

					//-->creates NoteHistory
					NoteHistory noteHistory = new NoteHistory
					{
						noteType = NotesType.CustomCommand.ToString(),
						equipmentId = p_equipmentId,
						userId = userId,
						timeStamp = customCommandNoteTimeStamp,
						notes = p_notes
					};

					//-->sends to NoteHistory Local DB
					NoteHistoryDB.InsertNoteHistory(noteHistory);

					//-->creates CurrentCustomCommand
					CurrentCustomCommand currentCustomCommand = new CurrentCustomCommand
					{
						equipmentId = customCommandNotes.equipmentId,
						customCommandId = customCommandNotes.customCommandId,
						timeStamp = customCommandNoteTimeStamp,
						notes = customCommandNotes.Notes,
						active = customCommandNotes.active
					};

					//-->sends current or new CurrentCustomCommand to Cache and gets updated List
					var allCurrentCustomCommand = SetCustomCommandNoteByEquipment(currentCustomCommand, GetAllCurrentCustomCommand());

					//-->inserts customCommandNotes into Upload Queue
					UploadQueueHelper.InsertRequest(customCommandNotes);

					//-->updates cache list
					DataCache.UpdateList<CurrentCustomCommand>(DataCache.CachedType.CurrentCustomCommand, allCurrentCustomCommand);
				}
			}
			catch (Exception ex)
			{
				// Every failure is logged and swallowed, so callers get no signal that the note
				// was not sent.
				DXLogger.Exception(ex, "");
			}

		}

		/// <summary>
		/// Sets CustomCommand Notes by Equipment
		/// </summary>
		/// <param name="p_currentCustomCommand"></param>
		/// <param name="p_allCurrentCustomCommand"></param>
		/// <returns></returns>
		public List<CurrentCustomCommand> SetCustomCommandNoteByEquipment(CurrentCustomCommand p_currentCustomCommand, List<CurrentCustomCommand> p_allCurrentCustomCommand)
		{

			// Both null-argument returns give a new empty list, not the caller's list.
			List<CurrentCustomCommand> allCurrentCustomCommand = new List<CurrentCustomCommand>();

			if (p_currentCustomCommand == null)
				return allCurrentCustomCommand;

			if (p_allCurrentCustomCommand == null)
				return allCurrentCustomCommand;

			// From here on the method changes and returns the caller's own list object, so the
			// caller sees every change made below.
			allCurrentCustomCommand = p_allCurrentCustomCommand;

			List<CurrentCustomCommand> currentCustomCommandByEquipment = new List<CurrentCustomCommand>();

			if (allCurrentCustomCommand.Count > 0)
				currentCustomCommandByEquipment = allCurrentCustomCommand.Where(x => x.equipmentId == p_currentCustomCommand.equipmentId).ToList();

			if (allCurrentCustomCommand.Count > 0 && currentCustomCommandByEquipment.Count > 0)
			{

				// Every row for the equipment is deactivated first, so at most the matched or
				// added row can stay active. Example: equipment 7 has rows for commands 1 (active)
				// and 2; an incoming command 2 with notes "x" and active true leaves command 1
				// inactive and command 2 active with the new timestamp and notes.
				currentCustomCommandByEquipment.ForEach(x => x.active = false);

				// Matches on the (equipment, command) pair; an existing row is updated in place,
				// otherwise a clone of the incoming object is appended.
				CurrentCustomCommand currentCustomCommand = currentCustomCommandByEquipment.Where(x => x.equipmentId == p_currentCustomCommand.equipmentId && x.customCommandId == p_currentCustomCommand.customCommandId).FirstOrDefault();

				if (currentCustomCommand != null)
				{
					currentCustomCommand.timeStamp = p_currentCustomCommand.timeStamp;
					currentCustomCommand.notes = p_currentCustomCommand.notes;
					currentCustomCommand.active = p_currentCustomCommand.active;
				}
				else
				{
					currentCustomCommand = (CurrentCustomCommand)p_currentCustomCommand.Clone();
					allCurrentCustomCommand.Add(currentCustomCommand);
				}
			}
			else
			{
				if (allCurrentCustomCommand == null)
					allCurrentCustomCommand = new List<CurrentCustomCommand>();

				// When the equipment has no rows yet, the incoming object itself is appended
				// rather than a clone.
				allCurrentCustomCommand.Add(p_currentCustomCommand);
			}

			return allCurrentCustomCommand;

		}

		#endregion CurrentCustomCommand

		#region CustomCommandAssignment
		/// <summary>
		/// Gets all CustomCommandAssignments
		/// </summary>
		/// <returns></returns>
		public List<CustomCommandAssignment> GetAllCustomCommandAssignment()
		{
			using (SQLiteConnection conn = GetOpenConnection())
			{
				// Unlike current custom commands, assignments bypass DataCache and are read from
				// the table on every call.
				return conn.Query<CustomCommandAssignment>("SELECT * FROM [CustomCommandAssignment]").ToList();
			}
		}
		#endregion CustomCommandAssignment

		/// <summary>
        /// Creates the connection and opens it.
        /// </summary>
        /// <returns></returns>
        private SQLiteConnection GetOpenConnection()
		{
			// Runs before every connection is opened, so each read or sync first makes sure the
			// tables exist.
			DXDBSchema.CreateMissingTables(m_connectionString);
			SQLiteConnection conn = new SQLiteConnection(m_connectionString);
			// Each failed Open is retried after a pause, as RetryAction describes.
			RetryAction(conn.Open, "GetOpenConnection");
			return conn;
		}

        /// <summary>
        /// Retry an action a maximum number of times (defined by millisecondsTimeout), waiting retryWaitingTimeInMilliseconds between tries
        /// </summary>
        /// <param name="action"></param>
        /// <param name="actionName"></param>
        public static void RetryAction(Action action, string actionName)
		{
			// Counts retries rather than milliseconds. Traced through the loop: a failure with the
			// counter at 3, 2 and 1 sleeps and tries again, and a failure with it at 0 rethrows.
			// That gives at most four attempts and three 100 ms pauses.
			int millisecondsTimeout = 3;
			int retryWaitingTimeInMilliseconds = 100;

			if (action == null)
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
				catch
				{
					// The final exception is rethrown with its original stack, so the caller sees
					// the last real error.
					if (millisecondsTimeout <= 0)
					{
						throw;
					}

					System.Threading.Thread.Sleep(retryWaitingTimeInMilliseconds);
				}

			} while (millisecondsTimeout-- > 0);
		}

		/// <inheritdoc/>
		public List<EquipmentCurrentCustomCommandData> GetCurrentCustomCommandData()
		{
			return GetCurrentCustomCommandData(null);
		}

		/// <inheritdoc/>
		public List<EquipmentCurrentCustomCommandData> GetCurrentCustomCommandData(IEnumerable<int> p_lstEquipmentIds)
		{
			List<EquipmentCurrentCustomCommandData> currentCustomCommandDatas = new List<EquipmentCurrentCustomCommandData>();

			//-->If list of equipment is not passed then loop through all equipment.
			if (p_lstEquipmentIds == null)
			{
				// With no ids given, every equipment id from the general statuses is used once,
				// read through the same connection string as this instance.
				EquipmentDB db = new EquipmentDB(this.m_connectionString);
				p_lstEquipmentIds = db.GetAllEquipmentsGeneralStatuses(null).Select(t => t.equipmentID).Distinct();
			}

			foreach (int equipmentId in p_lstEquipmentIds)
			{
				CurrentCustomCommand currentCustomCommand = GetCurrentCustomCommand(equipmentId);

				// Equipment with no active current command get the empty placeholder from
				// GetCurrentCustomCommand and are left out, so the result can be shorter than the
				// id list.
				if (currentCustomCommand.customCommandId > 0)
				{
					currentCustomCommandDatas.Add(new EquipmentCurrentCustomCommandData()
					{
						EquipmentId = equipmentId,
						CustomCommandId = currentCustomCommand.customCommandId,
						CustomCommandNotes = currentCustomCommand.notes
					});
				}
			}

			return currentCustomCommandDatas;

		}

	}
}
