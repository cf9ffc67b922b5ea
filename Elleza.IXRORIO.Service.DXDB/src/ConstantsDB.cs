using System;
using System.Collections.Generic;
using System.Linq;

using Devart.Data.SQLite;
using Dapper;

using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.DX.Common.Logging;

namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// This class provides access to the local database for Constants
    /// </summary>
	public class ConstantsDB
	{
		string m_connectionString;

		/// <summary>
		/// The public class constructor sets the database connection string.
		/// </summary>
		public ConstantsDB()
		{
			m_connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
		
		}

		protected internal ConstantsDB(string connectionString)
		{
			this.m_connectionString = connectionString;
		}
		#region private methods
		private SQLiteConnection GetOpenConnection()
		{
			DXDBSchema.CreateMissingTables(m_connectionString);
			SQLiteConnection conn = new SQLiteConnection(m_connectionString);
			RetryAction( conn.Open, "GetOpenConnection" );
			return conn;
		}

		public static void RetryAction(Action action, string actionName)
		{
			int millisecondsTimeout = 3; //for example 3 times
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
				catch (Exception)
				{
					if (millisecondsTimeout <= 0)
					{
						throw;
					}
					System.Threading.Thread.Sleep(retryWaitingTimeInMilliseconds);
				}

			} while (millisecondsTimeout-- > 0);
        }




		#endregion


		#region Insert, Update, delete methods

		/// <summary>
		/// Replaces all Constants in the local database. 
		/// </summary>
		/// <param name="dxConstants">List of the objects for which to create rows in the database.</param>
		/// <returns></returns>
		public bool SyncConstants(List<Constants> dxConstants)
		{

			using (SQLiteConnection conn = GetOpenConnection())
			{
				SQLiteTransaction transaction = conn.BeginTransaction();
				try
				{
                    // Full replace: all rows are deleted and the incoming list reinserted in one
                    // transaction; an empty list leaves the table empty.
                    string sql = "DELETE FROM Constants";

                    conn.Execute(sql, null, transaction);

                    foreach (Constants constants in dxConstants)
                    {
                        string insertSql = "INSERT INTO Constants (constantId, constantName, constantDisplayName, " +
                                           "constantValue, constantDescription, statusId) VALUES " +
                                           "(@constantId, @constantName, @constantDisplayName, @constantValue, " +
												   "@constantDescription, @statusId)";

                        conn.Execute(insertSql, constants, transaction);
                    }

                    // The cache is cleared before commit, so a read in between can reload the old
                    // rows into the cache; on rollback it is just reloaded from the unchanged
                    // table.
                    DataCache.ClearCache(DataCache.CachedType.ConstantList);
					transaction.Commit();
					return true;
				}
				catch (Exception ex)
				{
					// Rollback restores the previous constants and false is returned instead of an
					// exception.
					transaction.Rollback();
					DXLogger.Exception(ex, "");
				}

			}
			return false;

		}
		#endregion


		#region Query methods

		/// <summary>
		/// Returns all Constants in the database as a list of Constants
		/// </summary>
		/// <returns>List of Constants</returns>
		public List<Constants> GetAllConstants()
		{
            // A null result means nothing is cached and triggers one database read that refills
            // the cache.
            List<Constants> constantsList = DataCache.GetList<Constants>(DataCache.CachedType.ConstantList);

            //-->If available then presents cached Constants
            if (constantsList != null)
                return constantsList;

            //-->Constants will be called from the database if there is no cached Constants
            using (SQLiteConnection conn = GetOpenConnection())
            {
                string querySql = "Select * from Constants";
				constantsList = conn.Query<Constants>(querySql).ToList();
                DataCache.UpdateList(DataCache.CachedType.ConstantList, constantsList);
                return constantsList;
            }

		}

        /// <summary>
        /// Returns the Constants in the database as a list of Constant
        /// </summary>
        /// <param name="p_constantName"></param>
        public Constants GetConstant(string p_constantName)
        {
            // Names are compared exactly and case-sensitively; an unknown name returns null, and
            // with duplicate names the first listed wins.
            return GetAllConstants().Where(x => x.constantName == p_constantName).FirstOrDefault();
		}

		#endregion



	}
}
