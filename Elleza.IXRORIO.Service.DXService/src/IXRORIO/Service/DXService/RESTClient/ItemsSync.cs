/*
 * Pulls item formats and item identifiers from the REST service into the local database, then
 * deletes the server's table-sync markers for the tables it fetched. The service ID comes from
 * settings, and the marker list is fetched once per call. A normal call refreshes both tables. A
 * heartbeat call refreshes only a table whose name appears in that list. Matching markers are
 * gathered while fetching and deleted together at the end. Any exception is logged and the method
 * returns false.
 */
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Generic;
using System.Linq;
using entities = Elleza.IXRORIO.Service.DXDB.Entities;

namespace Elleza.IXRORIO.Service.DXService.RESTClient
{
    public class ItemsSync
    {
        public bool SyncDBWithRESTService(bool isFromHeartBeat = false)
        {
            try
            {
                var itemsDB = new ItemsDB();
                var serviceID = new SettingDB().GetSettingValue<int>("DXServiceID");
                var tablesyncs = RestClient.Current.GetTableSyncByServiceId(serviceID.ToString()).ToList();
                var pendingTableSyncs = new List<TableSync>();
                // On a heartbeat with no ItemFormat marker, formats are left untouched and nothing
                // is fetched for them.
                if (!isFromHeartBeat || tablesyncs.Where(x => x.TableName == nameof(ItemFormat)).Count() > 0)
                {
                    SQLiteSync.LogTimeStampCallStart("GetAllItemFormats");
                    var es = RestClient.Current.GetAllItemFormats();
                    SQLiteSync.LogTimeStampCallEnd("GetAllItemFormats");
                    if (es != null)
                    {
                        // Only the first matching marker is queued, and only after the fetch
                        // returned a non-null list.
                        var pTableSync = tablesyncs.Where(x => x.TableName == nameof(ItemFormat)).FirstOrDefault();
                        if (pTableSync != null)
                        {
                            pendingTableSyncs.Add(pTableSync);
                        }
                        var itemFormats = new List<entities.ItemFormat>();
                        foreach (var e in es)
                        {
                            // itemType and autoAdd are narrowed to short for the local entity. A
                            // value outside short's range would be truncated, because the cast is
                            // unchecked by default.
                            itemFormats.Add(new entities.ItemFormat() { itemFormatId = e.itemFormatId, itemFormat = e.itemFormat, itemType = (short)e.itemType, autoAdd = (short)e.autoAdd, description = e.description });
                        }
                        itemsDB.SyncItemFormats(itemFormats);
                    }
                }
                if (!isFromHeartBeat || tablesyncs.Where(x => x.TableName == nameof(ItemIdentifier)).Count() > 0)
                {
                    SQLiteSync.LogTimeStampCallStart("GetAllItemIdentifiers");
                    var es = RestClient.Current.GetAllItemIdentifiers();
                    SQLiteSync.LogTimeStampCallEnd("GetAllItemIdentifiers");
                    if (es != null)
                    {
                        var pTableSync = tablesyncs.Where(x => x.TableName == nameof(ItemIdentifier)).FirstOrDefault();
                        if (pTableSync != null)
                        {
                            pendingTableSyncs.Add(pTableSync);
                        }
                        var itemIdentifiers = new List<entities.ItemIdentifier>();
                        foreach (var e in es)
                        {
                            // Every identifier is copied as fetched, with no status filter.
                            itemIdentifiers.Add(new entities.ItemIdentifier() { itemIdentifierId = e.itemIdentifierId, itemType = (short)e.itemType, identifierStart = e.identifierStart, identifierEnd = e.identifierEnd });
                        }
                        itemsDB.SyncItemIdentifiers(itemIdentifiers);
                    }
                }
                // Deletion happens only after both local syncs complete. An exception in either
                // one skips it and leaves the markers on the server.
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
