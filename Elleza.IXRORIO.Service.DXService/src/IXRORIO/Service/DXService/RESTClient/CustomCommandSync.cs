/*
 * Pulls custom commands and their equipment assignments from the REST service into the local
 * database, then clears the server's table-sync markers for whatever was pulled. It reads the
 * service ID from settings and fetches that service's table-sync list once. Each of the two tables
 * is refreshed on every normal call, but on a heartbeat call only when a marker naming that table
 * is present. Markers for the tables that were fetched are collected and deleted in a single call
 * after both local writes have run. Any exception is logged and turns the result into false.
 */
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXService.RESTClient
{
    public class CustomCommandSync
    {
        /// <summary>
        /// Returns true once all selected tables are written and their markers deleted, and false
        /// if any step throws.
        /// </summary>
        public bool SyncDBWithRESTService(bool isFromHeartBeat = false)
        {
            try
            {
                var customCommandDB = new CustomCommandDB();
                var serviceID = new SettingDB().GetSettingValue<int>("DXServiceID");

                var tablesyncs = RestClient.Current.GetTableSyncByServiceId(serviceID.ToString()).ToList();
                var pendingTableSyncs = new List<TableSync>();
                // On a heartbeat with a marker only for CustomCommandAssignment, this block is
                // skipped and only assignments are fetched.
                if (!isFromHeartBeat || tablesyncs.Where(x => x.TableName == nameof(CustomCommand)).Count() > 0)
                {
                    SQLiteSync.LogTimeStampCallStart("GetAllCustomCommands");
                    var customCommands = RestClient.Current.GetAllCustomCommands();
                    SQLiteSync.LogTimeStampCallEnd("GetAllCustomCommands");
                    if (customCommands != null)
                    {
                        // Only the first marker with this table name is queued for deletion. On a
                        // normal call with no marker, nothing is queued, but the data is still
                        // synced.
                        var pTableSync = tablesyncs.Where(x => x.TableName == nameof(CustomCommand)).FirstOrDefault();
                        if (pTableSync != null)
                        {
                            pendingTableSyncs.Add(pTableSync);
                        }
                        var customCommandsEx = new List<DXDB.Entities.CustomCommand>();
                        foreach (var customCommand in customCommands)
                        {
                            // Inactive commands are left out, so SyncCustomCommand receives only
                            // the active ones.
                            if (customCommand.statusId == (short)Core.StatusList.Active)
                            {
                                customCommandsEx.Add(new DXDB.Entities.CustomCommand()
                                {
                                    customCommandId = customCommand.customCommandId,
                                    commandIdentifier = customCommand.commandIdentifier,
                                    commandDescription = customCommand.commandDescription
                                });
                            }
                        }
                        customCommandDB.SyncCustomCommand(customCommandsEx);
                    }
                }
                if (!isFromHeartBeat || tablesyncs.Where(x => x.TableName == nameof(CustomCommandAssignment)).Count() > 0)
                {
                    SQLiteSync.LogTimeStampCallStart("GetAllCustomCommandAssignments");
                    var customCommandAssignments = RestClient.Current.GetAllCustomCommandAssignments();
                    SQLiteSync.LogTimeStampCallEnd("GetAllCustomCommandAssignments");
                    if (customCommandAssignments != null)
                    {
                        var pTableSync = tablesyncs.Where(x => x.TableName == nameof(CustomCommandAssignment)).FirstOrDefault();
                        if (pTableSync != null)
                        {
                            pendingTableSyncs.Add(pTableSync);
                        }
                        var customCommandAssignmentEx = new List<DXDB.Entities.CustomCommandAssignment>();
                        foreach (var customCommandAssignment in customCommandAssignments)
                        {
                            // Assignments are copied without any status filter.
                            customCommandAssignmentEx.Add(new DXDB.Entities.CustomCommandAssignment()
                            {
                                customCommandId = customCommandAssignment.customCommandId,
                                equipmentId = customCommandAssignment.equipmentId
                            });
                        }
                        customCommandDB.SyncCustomCommandAssignment(customCommandAssignmentEx);
                    }
                }
                // This runs only after both local syncs succeed. If either throws, the catch skips
                // the deletion and the server's markers stay in place.
                if (pendingTableSyncs.Count() > 0)
                {
                    RestClient.Current.DeleteTableSync(pendingTableSyncs);
                }
                return true;
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex);
                return false;
            }
        }
    }
}
