/*
 * Stores and loads one DCI precheck event per equipment id in a SQLite database, with its
 * name/value rows, using Dapper over a Devart SQLite connection. Both public operations get a
 * connection from GetOpenConnection, which prepares the schema and opens with RetryAction, and run
 * their queries in one transaction on it. Saving replaces any earlier event for the same
 * equipment: its values and event rows are deleted, then the new event and its values are inserted
 * and committed together. Loading reads the event row, then its value rows by the event's key, and
 * maps them into the data contract types.
 */
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using PrecheckValue = Elleza.IXRORIO.Core.DataContracts.Tenants.DCI.DCIPrecheckValue;
using DCIPrecheckEvent = Elleza.IXRORIO.Core.DataContracts.Tenants.DCI.DCIPrecheckEvent;

namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// Keeps only the connection string; each call opens and disposes its own connection, so an
    /// instance holds no open connection between calls.
    /// </summary>
    public class DCIPrecheckDB
    {
        private readonly string m_sConnectionString;

        public DCIPrecheckDB()
        {
            // Throws NullReferenceException here if no connection string named DCISQLiteDB is
            // configured.
            this.m_sConnectionString = ConfigurationManager.ConnectionStrings["DCISQLiteDB"].ConnectionString;
        }

        /// <summary>
        /// Takes the connection string directly instead of reading application configuration.
        /// </summary>
        protected internal DCIPrecheckDB(string p_sConnectionString)
        {
            this.m_sConnectionString = p_sConnectionString;
        }

        /// <summary>
        /// Returns null when no event row exists for the equipment id; errors are logged, not
        /// rethrown.
        /// </summary>
        public DCIPrecheckEvent GetPrecheckEvent(int p_iEquipmentId)
        {
            DCIPrecheckEvent oPrecheckEvent = null;

            using (var oConn = this.GetOpenConnection())
            {
                var oTransaction = oConn.BeginTransaction();

                try
                {
                    var strSQLEvent = "SELECT * FROM " + "[DCIPrecheckEvent]" + " WHERE " + "[equipmentId]" + " = @equipmentId";
                    // Only the first matching row is used; InsertPrecheckEvent leaves one row per
                    // equipment id.
                    var oEventResult = oConn.Query(strSQLEvent, new { equipmentId = p_iEquipmentId }, oTransaction).FirstOrDefault();

                    if(oEventResult != null)
                    {
                        // If Guid.Parse throws on malformed text, the assignment never completes,
                        // so the catch returns null.
                        oPrecheckEvent = new DCIPrecheckEvent()
                        {
                            AssociatedId = oEventResult.associatedId,
                            ClientGUID = Guid.Parse(oEventResult.clientGUID),
                            EquipmentId = (int)oEventResult.equipmentId,
                            Timestamp = oEventResult.timeStamp
                        };
                        // Text naming no enum member is not an error: ePrecheckType then keeps the
                        // enum's default value 0.
                        Enum.TryParse((string)oEventResult.precheckType, out Elleza.IXRORIO.Core.DCIPrecheckType ePrecheckType);
                        oPrecheckEvent.PrecheckType = ePrecheckType;

                        var strSQLValues = "SELECT * FROM " + "[DCIPrecheckValue]" + " WHERE " + "[dciPrecheckEventId]" + " = @dciPrecheckEventId";
                        IEnumerable<Entities.DCIPrecheckValue> oValues = oConn.Query<Entities.DCIPrecheckValue>(strSQLValues, new { dciPrecheckEventId = (long)oEventResult.dciPrecheckEventId }, oTransaction);

                        // PrecheckData is assigned only when at least one value row exists, so an
                        // event without values keeps the contract's own default for that property.
                        if (oValues != null && oValues.Any())
                        {
                            oPrecheckEvent.PrecheckData = new List<PrecheckValue>();

                            foreach (var oValue in oValues)
                            {
                                oPrecheckEvent.PrecheckData.Add(new PrecheckValue() { Name = oValue.name, Value = oValue.value });
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // If the values query fails, the event already built is still returned,
                    // without its values.
                    oTransaction.Rollback();
                    DXLogger.Exception(e);
                }

                return oPrecheckEvent;
            }
        }

        public void InsertPrecheckEvent(DCIPrecheckEvent p_oEvent)
        {
            using (var oConn = this.GetOpenConnection())
            {
                var oTransaction = oConn.BeginTransaction();

                try
                {
                    var parameters = new { equipmentId = p_oEvent.EquipmentId };
                    // Values go first because the subquery finds them through the event rows;
                    // deleting the events first would leave their values with nothing to match
                    // them.
                    var strSQLPrecheckValues = "DELETE FROM " + "[DCIPrecheckValue]" + " WHERE " + "[dciPrecheckEventId]" + " IN " + "(SELECT " +"[dciPrecheckEventId]" + " FROM " + "[DCIPrecheckEvent]" + " WHERE " + "[equipmentId]" + " = @equipmentId);";
                    oConn.Execute(strSQLPrecheckValues, parameters, oTransaction);

                    var strSQLDeleteEvent = "DELETE FROM " + "[DCIPrecheckEvent]" + " WHERE " + "[equipmentId]" + " = @equipmentId;";
                    oConn.Execute(strSQLDeleteEvent, parameters, oTransaction);

                    var strSQLInsertEvent = "INSERT INTO " + "[DCIPrecheckEvent]" + " (" + "[equipmentId]" + ", " + "[timeStamp]" + ", " + "[clientGUID]" + ", " + "[associatedId]" + ", " + "[precheckType]" + ") VALUES (@equipmentId, @timeStamp, @clientGUID, @associatedId, @precheckType);";
                    // The GUID and precheck type are stored as text, the forms GetPrecheckEvent
                    // reads back with Guid.Parse and Enum.TryParse.
                    oConn.Execute(strSQLInsertEvent, new { equipmentId = p_oEvent.EquipmentId, timeStamp = p_oEvent.Timestamp, clientGUID = p_oEvent.ClientGUID.ToString(), associatedId = p_oEvent.AssociatedId, precheckType = p_oEvent.PrecheckType.ToString() }, oTransaction);

                    var strSQLEventId = "SELECT " + "[dciPrecheckEventId]" + " FROM " + "[DCIPrecheckEvent]" + " WHERE " + "[equipmentId]" + " = @equipmentId;";
                    // The earlier deletes leave only the row just inserted for this equipment id,
                    // so this returns its generated key; with no row, FirstOrDefault gives 0.
                    var oEventId = oConn.Query<long>(strSQLEventId, parameters, oTransaction).FirstOrDefault();

                    // A null PrecheckData throws here, which rolls back the deletes and the event
                    // insert as well and reaches the caller.
                    foreach (var oPrecheckValue in p_oEvent.PrecheckData)
                    {
                        var strSQLPrecheckValue = "INSERT INTO " + "[DCIPrecheckValue]" + " (" + "[dciPrecheckEventId]" + ", " + "[name]" + ", " + "[value]" + ") VALUES (@dciPrecheckEventId, @name, @value);";
                        var precheckParams = new
                        {
                            dciPrecheckEventId = oEventId,
                            name = oPrecheckValue.Name,
                            value = oPrecheckValue.Value
                        };
                        oConn.Execute(strSQLPrecheckValue, precheckParams, oTransaction);
                    }

                    // The deletes and inserts take effect together only here.
                    oTransaction.Commit();
                }
                catch (Exception e)
                {
                    oTransaction.Rollback();
                    DXLogger.Exception(e);
                    // Rethrown so the caller does not take the event as saved; the DCI client is
                    // answered with an error.
                    throw;
                }
            }
        }

        private SQLiteConnection GetOpenConnection()
        {
            // Runs before every connection is opened, with the same connection string.
            DXDBSchema.CreateMissingTables(this.m_sConnectionString);
            var conn = new SQLiteConnection(this.m_sConnectionString);
            // RetryAction does not rethrow, so conn is returned whether or not an Open attempt
            // succeeded.
            RetryAction(conn.Open, "GetOpenConnection");
            return conn;
        }

        /// <summary>
        /// The counter is tested after each failed attempt and then decremented: 3, 2 and 1 pass
        /// and 0 stops, so the action runs up to four times with a 100 ms sleep after each failure,
        /// at most 400 ms in all. The loop ends on the first success, and after the last failure
        /// the method returns without throwing.
        /// </summary>
        public static void RetryAction(Action p_oAction, string p_sActionName)
        {
            var c_iMaxRetries = 3;
            var c_iSleepTimeMS = 100;

            if (p_oAction == null)
                throw new ArgumentNullException(nameof(p_oAction));

            do
            {
                try
                {
                    p_oAction();
                    break;
                }
                catch (Exception)
                {
                    Thread.Sleep(c_iSleepTimeMS);
                }
            } while (c_iMaxRetries-- > 0);
            
        }
    }
}
