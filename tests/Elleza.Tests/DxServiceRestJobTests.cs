/*
 * Runs the DX service's background jobs inside the test process against the fixture's REST server
 * and a local SQLite database (g_sDatabase). The REST server serves the JSON in g_sDataFile. A
 * test that changes the served data edits that JSON, writes it back and reloads it with
 * RestServer.Handler.Load, and most then call RestClient.Current.ResetConnectionString before
 * starting a sync. Results are read back from SQLite through Dapper, through the DB helper
 * classes, or through DataCache and RestClient. A test that starts a bridge service stops it in a
 * finally block, and any wait on background work is a SpinWait.SpinUntil with a 20 s limit.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Security;
using Elleza.IXRORIO.Service.DXService;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using Elleza.IXRORIO.Service.DXService.UploadQueueService;
using Elleza.IXRORIO.Service.DXService.FileUploadService;
using Elleza.IXRORIO.Service.DXService.License;
using Elleza.IXRORIO.Core;
using Elleza.DX.Service.License;
using Dapper;
using Devart.Data.SQLite;
using Newtonsoft.Json.Linq;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using System.Threading;
using System.Collections.Generic;
using Equipment = Elleza.IXRORIO.Service.DXDB.Entities.Equipment;
using User_Equipment = Elleza.IXRORIO.Service.DXDB.Entities.User_Equipment;
using User_UserGroup = Elleza.IXRORIO.Service.DXDB.Entities.User_UserGroup;
using Xunit;

namespace Elleza.Tests
{
    /// <summary>
    /// The jobs that run from RESTBridgeService's start and the other bridge services: table sync,
    /// registration and heartbeat, upload queue, file uploads, licence validation.
    /// </summary>
    public class DxServiceRestJobTests : DxServiceRestFixture
    {
        [Fact]
        public void SyncLandsEquipmentShiftsAndPartsInSQLite()
        {
            // The assertions run only after OnStop returns, so the test relies on the table sync
            // started by OnStart having landed in SQLite by then.
            var bridge = new RESTBridgeService();
            bridge.OnStart();
            bridge.OnStop();

            // The expected names are in the order the DB helpers return them, which matches the
            // order of the served data.
            Assert.Equal(new[] { "Mill 1", "Loom 1" }, new EquipmentDB().GetAllEquipment().Select(x => x.equipmentName));
            Assert.Equal(new[] { "Day", "Night" }, new ShiftDB().GetAllShifts().Select(x => x.shiftName));
            Assert.Equal(new[] { "A-100", "B-200" }, new PartsDB().GetAllPartNumbers().Select(x => x.partNumber));
        }

        [Fact]
        public void SyncOfAListOfTheSameSizeDropsTheReplacedRow()
        {
            var db = new CommunicationDB();
            // Both lists have two rows, but id 2 is replaced by id 3. The table must end with
            // exactly 1 and 3, so the sync has to delete rows missing from the new list rather
            // than rely on the row count alone.
            db.SyncCommunication(new[] { 1, 2 }.Select(x => new Elleza.IXRORIO.Service.DXDB.Entities.Communication { communicationId = x }).ToList());
            db.SyncCommunication(new[] { 1, 3 }.Select(x => new Elleza.IXRORIO.Service.DXDB.Entities.Communication { communicationId = x }).ToList());

            using (var connection = new SQLiteConnection("Data Source=" + g_sDatabase))
            {
                // ORDER BY 1 sorts by the first selected column, so the check does not depend on
                // insert order.
                Assert.Equal(new[] { 1, 3 }, connection.Query<int>("SELECT [communicationId] FROM [Communication] ORDER BY 1"));
            }
        }

        [Fact]
        public void SyncDeletesAMachineThatWasSwappedForAnotherOne()
        {
            var equipmentDB = new EquipmentDB();
            // SyncEquipments reports success as a bool. The second call keeps machine 1 and swaps
            // machine 2 for machine 3, and machine 2 must be deleted.
            Assert.True(equipmentDB.SyncEquipments(new List<Equipment> { new Equipment { equipmentID = 1, plantId = 1, equipmentName = "Mill 1" }, new Equipment { equipmentID = 2, plantId = 1, equipmentName = "Loom 1" } }));
            Assert.True(equipmentDB.SyncEquipments(new List<Equipment> { new Equipment { equipmentID = 1, plantId = 1, equipmentName = "Mill 1" }, new Equipment { equipmentID = 3, plantId = 1, equipmentName = "Lathe 1" } }));

            using (var connection = new SQLiteConnection("Data Source=" + g_sDatabase))
            {
                Assert.Equal(new[] { 1, 3 }, connection.Query<int>("SELECT [equipmentID] FROM [Equipment] ORDER BY [equipmentID]"));
            }
        }

        [Fact]
        public void SyncKeepsUserLinksThatChangedInPlace()
        {
            var userDB = new UserDB();
            // A fixed timestamp lets the second sync move the same link exactly one hour later.
            var tFirst = new DateTime(2024, 1, 1, 8, 0, 0);
            Assert.True(userDB.SyncUserUserGroups(new List<User_UserGroup> { new User_UserGroup { userUserGroupId = 1, userGroupId = 1, userId = 7 } }));
            Assert.True(userDB.SyncUserEquipments(new List<User_Equipment> { new User_Equipment { userId = 7, equipmentId = 1, reasonType = 1, timeStamp = tFirst } }));

            // Link 1 keeps its id but moves from group 1 to group 2, and link 2 is new. Both must
            // be present afterwards, so a link changed in place is not dropped.
            Assert.True(userDB.SyncUserUserGroups(new List<User_UserGroup> { new User_UserGroup { userUserGroupId = 1, userGroupId = 2, userId = 7 }, new User_UserGroup { userUserGroupId = 2, userGroupId = 1, userId = 8 } }));
            // The user 7 / equipment 1 pair returns with only its timestamp changed (08:00 to
            // 09:00), next to a new pair for user 8.
            Assert.True(userDB.SyncUserEquipments(new List<User_Equipment> { new User_Equipment { userId = 7, equipmentId = 1, reasonType = 1, timeStamp = tFirst.AddHours(1) }, new User_Equipment { userId = 8, equipmentId = 2, reasonType = 1, timeStamp = tFirst } }));

            // OrderBy makes the comparison independent of the order the rows come back in.
            Assert.Equal(new[] { 1, 2 }, userDB.GetAllUserUserGroups().Select(x => x.userUserGroupId).OrderBy(x => x));
            Assert.Equal(new[] { 1, 2 }, userDB.GetAllUserEquipment().Select(x => x.equipmentId).OrderBy(x => x));
        }

        [Fact]
        public void HeartbeatSyncClearsOnlyTheMarkersOfItsOwnRun()
        {
            // Sets this service's id to 1 so that it matches the DxServiceId of the TableSync
            // marker served below.
            new SettingDB().UpdateSetting(SettingDB.DXServiceID, 1);
            var data = JObject.Parse(File.ReadAllText(g_sDataFile));
            // One marker telling service 1 that the Plant table has changed.
            data["TableSync"] = new JArray(new JObject { ["TableSyncId"] = 1, ["DxServiceId"] = 1, ["TableName"] = "Plant" });
            File.WriteAllText(g_sDataFile, data.ToString());
            RestServer.Handler.Load(g_sDataFile);
            RestClient.Current.ResetConnectionString();
            var sync = new SQLiteSync();
            sync.SyncDBWithRESTService(true);
            // After a successful run, service 1 has no markers left on the server.
            Assert.Empty(RestClient.Current.GetTableSyncByServiceId("1"));

            // Plants are flagged again on the same row, and this time the server cannot send them.
            data["Plant"][0]["PlantId"] = "none";
            // The same JObject still holds the TableSync marker, so writing and reloading it flags
            // Plant again. This second run reuses the same SQLiteSync without resetting the
            // connection string.
            File.WriteAllText(g_sDataFile, data.ToString());
            RestServer.Handler.Load(g_sDataFile);
            sync.SyncDBWithRESTService(true);

            // The marker survives because the run that saw it could not fetch Plant, so only
            // markers whose tables synced are cleared.
            Assert.Single(RestClient.Current.GetTableSyncByServiceId("1"));
        }

        [Fact]
        public void HeartbeatSyncKeepsTheCachedScriptsWhenOneFileTypeCannotBeFetched()
        {
            new SettingDB().UpdateSetting(SettingDB.DXServiceID, 1);
            var data = JObject.Parse(File.ReadAllText(g_sDataFile));
            data.Remove("Equipment");
            // The marker flags DXFile, which makes the sync fetch both file types listed under
            // DxFile.
            data["TableSync"] = new JArray(new JObject { ["TableSyncId"] = 1, ["DxServiceId"] = 1, ["TableName"] = "DXFile" });
            // The server can send the Isolated files but not the Shared ones.
            data["DxFile"] = new JArray(new JObject { ["DxFileId"] = 1, ["DxFileType"] = "Isolated", ["DxFileName"] = "pump" },
                new JObject { ["DxFileId"] = "none", ["DxFileType"] = "Shared", ["DxFileName"] = "valve" });
            File.WriteAllText(g_sDataFile, data.ToString());
            RestServer.Handler.Load(g_sDataFile);
            RestClient.Current.ResetConnectionString();
            // The cache is seeded with Shared file 7 before the sync. That entry must survive the
            // failed fetch of the Shared type.
            DataCache.UpdateList(DataCache.CachedType.DXFile, new List<DxFile> { new DxFile { DxFileId = 7, DxFileType = "Shared", DxFileName = "valve" } });

            // The sync as a whole still reports true although one file type could not be fetched.
            Assert.True(new SQLiteSync().SyncDBWithRESTService(true));
            // Only id 7 remains, so the fetched Isolated file 1 was not merged in either, and the
            // cache is left exactly as seeded.
            Assert.Equal(new[] { 7 }, DataCache.GetList<DxFile>(DataCache.CachedType.DXFile).Select(x => x.DxFileId));
            // The DXFile marker stays on the server, so the table is flagged for the next run.
            Assert.Single(RestClient.Current.GetTableSyncByServiceId("1"));
        }

        [Fact]
        public void ServiceRegistersAndItsHeartbeatReachesTheServer()
        {
            // CheckServiceID registers this host and returns its id as a string. The served data
            // gives "1".
            var sId = new SyncService().CheckServiceID(true);

            Assert.Equal("1", sId);
            // The returned id is also stored in SettingDB under DXServiceID.
            Assert.Equal(1, new SettingDB().GetSettingValue(SettingDB.DXServiceID, 0));
            RestClient.Current.UpdateHeartBeat(sId, "9.8.7.6", "1.2.3.4", "4.8");
            // The service is found by this machine's host name, and its InstalledVersion is the
            // first version passed to UpdateHeartBeat.
            Assert.Equal("9.8.7.6", RestClient.Current.FindDxService(new FindDxService { DxServiceHostName = Dns.GetHostName() }).InstalledVersion);
        }

        [Fact]
        public void QueuedEventIsSentInABatchAndLeavesTheQueue()
        {
            var bridge = new RESTBridgeService();
            bridge.OnStart();
            try
            {
                // The event is queued while the bridge is running, so its upload job picks it up
                // without being called directly.
                UploadQueueHelper.InsertRequest(new PartCountEvent { EquipmentId = 1, quantity = 3, timeStamp = DateTimeOffset.Now });

                // Polls until the UploadQueue table is empty, which is the sign the batch was
                // sent, for at most 20 s.
                Assert.True(SpinWait.SpinUntil(() => queued("UploadQueue") == 0, 20000));
            }
            finally
            {
                bridge.OnStop();
            }
        }

        [Fact]
        public void LogAndTmacFilesReachFileUploadAndAreMarkedUploaded()
        {
            // GUIDs keep the names unique inside folders under the entry assembly's directory that
            // persist from one test to the next.
            var sLog = "DXLogs_" + Guid.NewGuid() + ".zip";
            var sTmac = "TMAC_" + Guid.NewGuid() + ".csv";
            Directory.CreateDirectory(Path.Combine(FileUtil.EntryAssemblyDirectory, "UploadedLogs"));
            Directory.CreateDirectory(Path.Combine(FileUtil.EntryAssemblyDirectory, "TMAC Files"));
            File.WriteAllText(Path.Combine(FileUtil.EntryAssemblyDirectory, "UploadedLogs", sLog), "log lines");
            File.WriteAllText(Path.Combine(FileUtil.EntryAssemblyDirectory, "TMAC Files", sTmac), "tmac rows");
            var logs = new LogsBridgeService();
            var tmac = new TMACBridgeService();
            logs.OnStart();
            tmac.OnStart();
            try
            {
                // Registers each file under its own helper: logs come from UploadedLogs, TMAC
                // files from "TMAC Files".
                new FileUploadDB().ProcessSingleFile(new RequestLogsHelper(), sLog);
                new FileUploadDB().ProcessSingleFile(new TMACFileUploadHelper(), sTmac);

                // uploadStatus is stored as a short, so the enum is cast before comparing.
                Func<string, bool> uploaded = p_sName => new FileUploadDB().GetFileUploadByName(p_sName).uploadStatus == (short)FileUploadStatus.Uploaded;
                Assert.True(SpinWait.SpinUntil(() => uploaded(sLog) && uploaded(sTmac), 20000));
                // The REST server stores uploads in an "uploads" folder next to the data file,
                // with Logs and TMAC subfolders that the assertions read back.
                var sUploads = Path.Combine(Path.GetDirectoryName(g_sDataFile), "uploads");
                Assert.Equal("log lines", File.ReadAllText(Path.Combine(sUploads, "Logs", sLog)));
                Assert.Equal("tmac rows", File.ReadAllText(Path.Combine(sUploads, "TMAC", sTmac)));
            }
            finally
            {
                logs.OnStop();
                tmac.OnStop();
            }
        }

        [Fact]
        public void TmacFileQueuedAfterAMissingOneIsStillUploaded()
        {
            // This file is queued but never written to disk.
            var sGone = "TMAC_" + Guid.NewGuid() + ".csv";
            var sTmac = "TMAC_" + Guid.NewGuid() + ".csv";
            Directory.CreateDirectory(Path.Combine(FileUtil.EntryAssemblyDirectory, "TMAC Files"));
            File.WriteAllText(Path.Combine(FileUtil.EntryAssemblyDirectory, "TMAC Files", sTmac), "tmac rows");
            // The missing file is queued first, so the existing one comes after it in the queue.
            new FileUploadDB().InsertRecord(sGone, FileUploadType.TMAC);
            new FileUploadDB().InsertRecord(sTmac, FileUploadType.TMAC);

            // Runs one upload pass on this thread with a null argument, without starting the
            // service.
            new TMACBridgeService().ProcessUploads(null);

            // The missing file queued ahead of it must not stop the pass before sTmac is uploaded.
            Assert.Equal((short)FileUploadStatus.Uploaded, new FileUploadDB().GetFileUploadByName(sTmac).uploadStatus);
        }

        [Fact]
        public void LicenceCheckCountsHoursAndRefusesUnlicensedEquipment()
        {
            var data = JObject.Parse(File.ReadAllText(g_sDataFile));
            data.Remove("Equipment");
            File.WriteAllText(g_sDataFile, data.ToString());
            RestServer.Handler.Load(g_sDataFile);
            RestClient.Current.ResetConnectionString();
            // The counter is stored encrypted and seeded at "4". The wait below expects exactly
            // one increment once the service starts.
            new SettingDB().UpdateSetting(SettingDB.LicenseUpdate, SecurityHelper.Encrypt("4"));
            var licence = new LicenseValidationService();

            licence.OnStart();
            try
            {
                Assert.True(SpinWait.SpinUntil(() => SecurityHelper.Decrypt(new SettingDB().GetSettingValue<string>(SettingDB.LicenseUpdate, null)) == "5", 20000));
                // A machine as the stand-in serves it, with no licence level, is refused.
                using (var connection = new SQLiteConnection("Data Source=" + g_sDatabase))
                {
                    // Replaces equipment 1 with a row carrying only id, plant and name, so no
                    // licence level is set.
                    connection.Execute("DELETE FROM [Equipment] WHERE [equipmentID] = 1; INSERT INTO [Equipment] ([equipmentID], [plantId], [equipmentName]) VALUES (1, 1, 'Mill 1')");
                }
                // Clearing the cached equipment list makes the broker read the new row instead of
                // an earlier copy.
                DataCache.ClearCache(DataCache.CachedType.EquipmentList);
                // GetEquipmentLicense takes the equipment id as a string.
                Assert.Equal(LicenseEnums.LicenseType.NoLicense, SLicenseBroker.GetEquipmentLicense("1"));
            }
            finally
            {
                licence.OnStop();
            }
        }
    }
}
