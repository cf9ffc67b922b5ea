/*
 * Copies part data from a remote REST service into the local database. SyncDBWithRESTService first
 * runs ProcessPartNumbers to sync part numbers. It then handles five part-count tables in turn: it
 * fetches each full remote list, maps the items to local entities and hands them to the matching
 * PartsDB sync method. On a heartbeat call, a table is fetched only if the service's table-sync
 * list names it. Afterwards the entries for the tables that were actually fetched are deleted
 * remotely. Every remote call is wrapped in SQLiteSync start and end timestamp logging.
 */
using System;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXDB;
using System.Collections.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Linq;
using System.Net.NetworkInformation;

namespace Elleza.IXRORIO.Service.DXService.RESTClient
{
    public class PartsSync
    {
        /// <summary>
        /// Returns true unless an exception escapes. A null remote list only skips that table and
        /// is not treated as a failure. With isFromHeartBeat false, all five tables are fetched
        /// whatever the table-sync list says.
        /// </summary>
        public bool SyncDBWithRESTService(bool isFromHeartBeat = false)
        {
            try
            {
                PartsDB partsDB = new PartsDB();
                // GetSettingValue is called with 0 as its second argument. If the resulting id is
                // 0 or below, ProcessPartNumbers does nothing, but the table sync below still runs
                // with that id.
                int dxServiceId = new SettingDB().GetSettingValue("DXServiceID", 0);
                long partNumberCount = partsDB.GetPartNumbersCount();
                // forcedProcess is true only when the local part-number count is 0 or less, so an
                // empty local table passes true to GetPartsForSync. For example, a count of 0
                // gives true and a count of 12 gives false.
                ProcessPartNumbers(dxServiceId, (partNumberCount <= 0));

                // Read after the part-number step. Calling ToList on a null result throws, which
                // skips every table and returns false.
                List<TableSync> tableSync = RestClient.Current.GetTableSyncByServiceId(dxServiceId.ToString()).ToList();
                List<TableSync> tablesProcessed = new List<TableSync>();

                //PartCountType
                if ((!isFromHeartBeat || tableSync.Where(x => x.TableName == "PartCountType").Count() > 0))
                {
                    // The name passed here must match the one passed to LogTimeStampCallEnd so the
                    // two timestamps pair up.
                    SQLiteSync.LogTimeStampCallStart("GetAllPartCountTypes");
                    List <PartCountType> tenantPartCountTypes = RestClient.Current.GetAllPartCountTypes();
                    SQLiteSync.LogTimeStampCallEnd("GetAllPartCountTypes");
                    // When the fetch returns null, the table's sync entry is not added to
                    // tablesProcessed, so it stays on the service and is retried on a later
                    // heartbeat.
                    if (tenantPartCountTypes != null)
                    {
                        // Only the first entry with this table name is queued for deletion. Any
                        // further entries with the same name remain on the service.
                        var tblSync = tableSync.Where(x => x.TableName == "PartCountType").FirstOrDefault();
                        if (tblSync != null)
                            tablesProcessed.Add(tblSync);
                        List<Service.DXDB.Entities.PartCountType> list = new List<Service.DXDB.Entities.PartCountType>();
                        foreach (PartCountType pct in tenantPartCountTypes)
                        {
                            list.Add(new Service.DXDB.Entities.PartCountType()
                            {
                                partCountTypeID = pct.partCountTypeID,
                                partCountTypeName_resourceKey = pct.partCountTypeName_resourceKey,
                                incrementIdentifier = pct.incrementIdentifier,
                                decrementIdentifier = pct.decrementIdentifier
                            });
                        }
                        // Receives the mapped list even when it is empty.
                        partsDB.SyncPartCountTypes(list);
                    }
                }

                //PartCount
                if ((!isFromHeartBeat || tableSync.Where(x => x.TableName == "PartCount").Count() > 0))
                {
                    SQLiteSync.LogTimeStampCallStart("GetAllPartCounts");
                    List <PartCount> tenantPartCount = RestClient.Current.GetAllPartCounts();
                    SQLiteSync.LogTimeStampCallEnd("GetAllPartCounts");
                    if (tenantPartCount != null)
                    {
                        var tblSync = tableSync.Where(x => x.TableName == "PartCount").FirstOrDefault();
                        if (tblSync != null)
                            tablesProcessed.Add(tblSync);
                        List<Service.DXDB.Entities.PartCount> list = new List<Service.DXDB.Entities.PartCount>();
                        foreach (PartCount pc in tenantPartCount)
                        {
                            // Only rows with statusId 1 are copied. Other rows are simply absent
                            // from the list handed to SyncPartCount.
                            if (pc.statusId == 1)
                            {
                                // A null parentPartCountId is stored as 0, so a top-level part
                                // count ends up with parent 0 locally.
                                list.Add(new Service.DXDB.Entities.PartCount()
                                {
                                    partCountId = pc.partCountId,
                                    partCountTypeId = pc.partCountTypeId,
                                    partCountIdentifier = pc.partCountIdentifier,
                                    partCountDescription = pc.partCountDescription,
                                    partCountColor = pc.partCountColor,
                                    parentPartCountId = pc.parentPartCountId ?? 0
                                });
                            }
                        }
                        partsDB.SyncPartCount(list);
                    }
                }

                //PartCountGroup
                if ((!isFromHeartBeat || tableSync.Where(x => x.TableName == "PartCountGroup").Count() > 0))
                {
                    SQLiteSync.LogTimeStampCallStart("GetAllPartCountGroups");
                    List <PartCountGroup> tenantPartCountGroup = RestClient.Current.GetAllPartCountGroups();
                    SQLiteSync.LogTimeStampCallEnd("GetAllPartCountGroups");
                    if (tenantPartCountGroup != null)
                    {
                        var tblSync = tableSync.Where(x => x.TableName == "PartCountGroup").FirstOrDefault();
                        if (tblSync != null)
                            tablesProcessed.Add(tblSync);
                        List<Service.DXDB.Entities.PartCountGroup> list = new List<Service.DXDB.Entities.PartCountGroup>();
                        // The Where clause and the inner check both keep only rows with statusId
                        // 1, so the list holds only those groups.
                        foreach (PartCountGroup pc in tenantPartCountGroup.Where(t => t.statusId == 1))
                        {
                            if (pc.statusId == 1)
                            {
                                list.Add(new Service.DXDB.Entities.PartCountGroup()
                                {
                                    partCountGroupId = pc.partCountGroupId,
                                    partCountGroupName = pc.partCountGroupName
                                });
                            }
                        }
                        partsDB.SyncPartCountGroups(list);
                    }
                }

                //PartCountGroup_PartCount
                if ((!isFromHeartBeat || tableSync.Where(x => x.TableName == "PartCountGroup_PartCount").Count() > 0))
                {
                    SQLiteSync.LogTimeStampCallStart("GetAllPartCountGroupsPerPartCounts");
                    List <PartCountGroup_PartCount> tenantPartCountGroup = RestClient.Current.GetAllPartCountGroupsPerPartCounts();
                    SQLiteSync.LogTimeStampCallEnd("GetAllPartCountGroupsPerPartCounts");
                    if (tenantPartCountGroup != null)
                    {
                        var tblSync = tableSync.Where(x => x.TableName == "PartCountGroup_PartCount").FirstOrDefault();
                        if (tblSync != null)
                            tablesProcessed.Add(tblSync);
                        List<Service.DXDB.Entities.PartCountGroup_PartCount> list = new List<Service.DXDB.Entities.PartCountGroup_PartCount>();
                        // Group-to-part-count links are copied without any status filter,
                        // including links whose group was dropped above.
                        foreach (PartCountGroup_PartCount pc in tenantPartCountGroup)
                        {
                            list.Add(new Service.DXDB.Entities.PartCountGroup_PartCount()
                            {
                                partCountGroupId = pc.partCountGroupId,
                                partCountId = pc.partCountId
                            });
                        }
                        partsDB.SyncPartCountGroupsPerPartCounts(list);
                    }
                }

                //PartCountGroupAssignment
                if ((!isFromHeartBeat || tableSync.Where(x => x.TableName == "PartCountGroupAssignment").Count() > 0))
                {
                    SQLiteSync.LogTimeStampCallStart("GetAllPartCountGroupAssignments");
                    List <PartCountGroupAssignment> tenantPartCountGroupAssignments = RestClient.Current.GetAllPartCountGroupAssignments();
                    SQLiteSync.LogTimeStampCallEnd("GetAllPartCountGroupAssignments");
                    if (tenantPartCountGroupAssignments != null)
                    {
                        var tblSync = tableSync.Where(x => x.TableName == "PartCountGroupAssignment").FirstOrDefault();
                        if (tblSync != null)
                            tablesProcessed.Add(tblSync);
                        List<Service.DXDB.Entities.PartCountGroupAssignment> list = new List<Service.DXDB.Entities.PartCountGroupAssignment>();
                        foreach (PartCountGroupAssignment pc in tenantPartCountGroupAssignments)
                        {
                            // Each assignment pairs a part-count group with an equipment id and is
                            // copied as it is.
                            list.Add(new Service.DXDB.Entities.PartCountGroupAssignment()
                            {
                                partCountGroupId = pc.partCountGroupId,
                                equipmentId = pc.equipmentId
                            });
                        }
                        partsDB.SyncPartCountGroupAssignment(list);
                    }
                }

                // We processed part counts db wise....                
                if (tablesProcessed.Count() > 0)
                {
                    // Runs only after all five tables have finished. An exception in any table
                    // jumps to the catch block, so no sync entries are deleted and every flagged
                    // table is fetched again next time.
                    RestClient.Current.DeleteTableSync(tablesProcessed);
                }
                return true;
            }
            catch (Exception e)
            {
                // Logs the exception with an empty message and reports failure to the caller.
                DXLogger.Exception(e, "");
                return false;
            }
        }

        /// <summary>
        /// Let PartsSync table manage what part numbers to process during syncup
        /// </summary>
        /// <param name="dxServiceID"></param>
        /// <param name="forcedProcess"></param>
        private static void ProcessPartNumbers(int dxServiceID, bool forcedProcess)
        {
            try
            {
                // Does nothing when the service id is 0 or negative. Any exception here is caught
                // below, so a failure in this step never stops the table sync that follows.
                if (dxServiceID > 0)
                {
                    var pt = new PartsDB();
                    SQLiteSync.LogTimeStampCallStart("GetPartsForSync");
                    // Both the id and the force flag are passed as they are. Which parts come back
                    // is decided by the service.
                    List<PartNumber> prntNumber = RestClient.Current.GetPartsForSync(dxServiceID.ToString(), forcedProcess);
                    SQLiteSync.LogTimeStampCallEnd("GetPartsForSync");
                    if (prntNumber != null)
                    {
                        List<DXDB.Entities.PartNumber> list = new List<DXDB.Entities.PartNumber>();

                        foreach (PartNumber p in prntNumber)
                        {
                            // Maps the DTO field partNumberID to the entity field partNumberId and
                            // keeps statusID, so inactive parts also reach SyncPartNumbers.
                            list.Add(new DXDB.Entities.PartNumber()
                            {
                                partNumberId = p.partNumberID,
                                partNumber = p.partNumber,
                                partDescription = p.partDescription,
                                statusID = p.statusID
                            });
                        }

                        bool syncParts = false;
                        // An empty or all-null result leaves syncParts false, so nothing is
                        // acknowledged to the service.
                        if (list.Count > 0)
                        {
                            syncParts = pt.SyncPartNumbers(list);
                        }
                        // Returned IDs are reported back only when SyncPartNumbers returns true.
                        // On a false result the service is not updated and can resend the same
                        // parts.
                        if (syncParts)
                        {
                            var partNumberIDs = new List<string>();
                            // IDs are taken from the original DTO list and converted to strings,
                            // one per returned part, whatever its status.
                            prntNumber.ForEach(t => partNumberIDs.Add(t.partNumberID.ToString()));
                            SQLiteSync.LogTimeStampCallStart("UpdatePartNumberSyncTable");
                            RestClient.Current.UpdatePartNumberSyncTable(dxServiceID.ToString(), partNumberIDs);
                            SQLiteSync.LogTimeStampCallEnd("UpdatePartNumberSyncTable");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so SyncDBWithRESTService goes on to the
                // table sync even if the part-number step fails.
                DXLogger.Exception(e, "");
            }
        }


    }
}
