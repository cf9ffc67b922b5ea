/*
 * The base fixture rewrites the shared data.json so that every machine belongs to a DX service
 * named after this host. It points the local database connection string at a temporary SQLite file
 * and starts the REST server on a free loopback port. It then saves a user configuration that aims
 * the REST client at that server. xUnit builds a test class once per test, so each test gets its
 * own REST host, while the static file paths stay the same for the whole run. The tests below log
 * in, upload queued DCI messages and tidy current part counts.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using Elleza.IXRORIO.Security;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using Elleza.IXRORIO.Service.DXService.TimePeriod;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System.Collections.Generic;
using Elleza.IXRORIO.Service.DXService.DCIService;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.IXRORIO.Service.DXService.Communication.DCI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Dapper;
using Devart.Data.SQLite;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using System.Threading;
using Xunit;

namespace Elleza.Tests
{
    /// <summary>
    /// The REST stand-in on 127.0.0.1 and a temporary local database for the DX service's REST jobs.
    /// </summary>
    public abstract class DxServiceRestFixture : IDisposable
    {
        /// <summary>
        /// Static, so every fixture instance and derived class in one run shares the same data file
        /// and databases.
        /// </summary>
        protected static readonly string g_sDataFile = Path.Combine(Path.GetTempPath(), "dxservice-rest-" + Guid.NewGuid() + ".json");
        protected static readonly string g_sDatabase = Path.Combine(Path.GetTempPath(), "dxservice-rest-" + Guid.NewGuid() + ".db");
        protected static readonly string g_sDciDatabase = Path.Combine(Path.GetTempPath(), "dxservice-rest-dci-" + Guid.NewGuid() + ".db");
        private readonly ServiceHost m_host;
        /// <summary>
        /// Read by the field initializer before the constructor saves its own configuration, so it
        /// holds the earlier file, or null if there was none.
        /// </summary>
        private readonly string m_sSavedConfiguration = File.Exists(UserConfiguration.FilePath) ? File.ReadAllText(UserConfiguration.FilePath) : null;

        // A port nobody listens on at this moment, on 127.0.0.1.
        internal static int FreePort()
        {
            // Port 0 lets the system pick an unused port; stopping the listener releases it so the
            // caller can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return nPort;
        }

        protected DxServiceRestFixture()
        {
            // The stand-in's data, with this host's DX service as the one its machines belong to.
            var data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json")));
            data["DxService"] = new JArray(new JObject { ["DxServiceId"] = 1, ["DxServiceHostName"] = Dns.GetHostName() });
            // Every equipment row gets DxServiceId 1, the id given to this host's service above.
            foreach (var equipment in data["Equipment"])
            {
                equipment["DxServiceId"] = 1;
            }
            File.WriteAllText(g_sDataFile, data.ToString());
            // The DB classes read this connection string, so it is set before anything opens the
            // local database.
            useDatabase("SQLLiteDB", g_sDatabase);
            var nPort = FreePort();
            m_host = RestServer.Program.Start(nPort, g_sDataFile);

            UserConfiguration.Current.AccountNumber = "1001";
            UserConfiguration.Current.AccountPassword = "acct-pass";
            UserConfiguration.Current.AppUserName = "dx";
            UserConfiguration.Current.AppPassword = "dx-pass";
            // No slash at the end: the service names are appended after one.
            UserConfiguration.Current.WCFRestServiceURL = "http://127.0.0.1:" + nPort;
            // The client reloads the file before it logs in.
            UserConfiguration.Current.Save();
        }

        public void Dispose()
        {
            // Abort closes the host at once without waiting for calls in progress.
            m_host.Abort();
            if (m_sSavedConfiguration != null)
                File.WriteAllText(UserConfiguration.FilePath, m_sSavedConfiguration);
        }

        // The test runner has no configuration file: the connection string the DB classes read is added here.
        protected static void useDatabase(string p_sName, string p_sFile)
        {
            var settings = ConfigurationManager.ConnectionStrings;
            // GetFields does not return private fields declared on base classes, so each type in
            // the chain is searched separately.
            for (var type = settings.GetType(); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(bool) && f.Name.ToLowerInvariant().Contains("readonly")))
                {
                    // Clearing each bool field whose name contains readonly lets the Remove and
                    // Add below change a collection the configuration system otherwise keeps
                    // read-only.
                    field.SetValue(settings, false);
                }
            }
            // Removing first makes a second call for the same name replace its entry instead of
            // adding a duplicate.
            settings.Remove(p_sName);
            settings.Add(new ConnectionStringSettings(p_sName, "Data Source=" + p_sFile));
        }

        protected static int queued(string p_sTable, string p_sDatabase = null)
        {
            using (var connection = new SQLiteConnection("Data Source=" + (p_sDatabase ?? g_sDatabase)))
            {
                return connection.Query<int>("SELECT COUNT(*) FROM [" + p_sTable + "]").Single();
            }
        }
    }

    /// <summary>
    /// Login, DCI event upload and the time-period tick.
    /// </summary>
    public class DxServiceRestTests : DxServiceRestFixture
    {
        [Fact]
        public void LoginKeepsTheAccountConnectionStringEncrypted()
        {
            // Logs in to the REST server with the saved configuration and takes the account
            // connection string from the LoginResponse data.
            RestClient.Current.ResetConnectionString();

            Assert.Equal("Data Source=tenant1001;Initial Catalog=Tenant1001", RestClient.Current.ConnectionString);
            Assert.Equal(7, RestClient.Current.UserID);
            Assert.Null(RestClient.Current.License);
            // The setting holds the string encrypted: it differs from the plain value, yet
            // decrypts back to it.
            var sStored = new SettingDB().GetSettingValue<string>(SettingDB.ConnectionString, null);
            Assert.NotEqual(RestClient.Current.ConnectionString, sStored);
            Assert.Equal(RestClient.Current.ConnectionString, SecurityHelper.Decrypt(sStored));
        }

        [Fact]
        public void QueuedDciEventIsSentInABatchAndLeavesTheQueue()
        {
            // DCI uploads use their own database file, registered the same way.
            useDatabase("DCISQLiteDB", g_sDciDatabase);
            // With a batch size of 2, one queued message waits and a second one fills the batch.
            new SettingDB().UpdateSetting(SettingDB.DCIDataStorageBatchRecordsCount, 2);
            new SettingDB().UpdateSetting(SettingDB.DCIDataStorageMaxRetries, 5);
            new SettingDB().UpdateSetting(SettingDB.DCIUploadPace, 60000);
            new SettingDB().UpdateSetting(SettingDB.EnableDCIDataStorage, true);
            RestClient.Current.ResetConnectionString();
            var dci = new DCIService();
            dci.OnStart();
            try
            {
                // Queued as DCIManager queues the subscription notifications it sends; a trigger sends full batches only.
                var notification = new DataSubscriptionsNotificationFactory("1.1").Create(1, "Mill 1", new List<DataSubscriptionsPath>());
                DCIMessageEventUploader.QueueUploadMessage(notification, "1.1");
                // The pause gives the uploader time to store the first message, and the count of 1
                // shows that a half-full batch is not sent.
                Thread.Sleep(1000);
                Assert.Equal(1, queued("UploadQueue", g_sDciDatabase));
                DCIMessageEventUploader.QueueUploadMessage(notification, "1.1");

                // The second message completes the batch, which must be sent and leave the queue
                // within 20000.
                Assert.True(SpinWait.SpinUntil(() => queued("UploadQueue", g_sDciDatabase) == 0, 20000));
            }
            finally
            {
                // Stops the service even when an assertion fails, so it does not keep running into
                // later tests.
                dci.OnStop();
            }
        }

        [Fact]
        public void TimePeriodTickDropsPartCountsFromBeforeThePartStart()
        {
            using (var connection = new SQLiteConnection("Data Source=" + g_sDatabase))
            {
                // Clears the tables the tick reads and seeds plant 1 in UTC, equipment 1 and part
                // count row 9.
                connection.Execute("DELETE FROM [CurrentEquipmentPartCount]; DELETE FROM [Equipment]; DELETE FROM [Plant]; " +
                    "INSERT INTO [Plant] ([plantId], [plantName], [timeZone]) VALUES (1, 'Plant 1', 'UTC'); " +
                    "INSERT INTO [Equipment] ([equipmentID], [plantId], [equipmentName]) VALUES (1, 1, 'Mill 1'); " +
                    "INSERT INTO [PartCount] ([partCountId], [partCountTypeId]) VALUES (9, 1)");
            }
            DataCache.ClearCache(DataCache.CachedType.EquipmentList); // the rows above were written past the cache
            // One count is dated two days before today and one is dated now; after the tick only
            // the recent B-200 should remain.
            new EquipmentDB().SyncCurrentEquipmentPartCount(new List<CurrentEquipmentPartCount>
            {
                new CurrentEquipmentPartCount { equipmentId = 1, partNumber = "A-100", partCountId = 9, quantity = 4, lastTimeStamp = DateTime.Today.AddDays(-2) },
                new CurrentEquipmentPartCount { equipmentId = 1, partNumber = "B-200", partCountId = 9, quantity = 2, lastTimeStamp = DateTime.Now }
            });
            // The service waits four ticks before its first pass.
            var periods = new TimePeriodService { nDelayAttemps = 4 };

            periods.OnStart();
            try
            {
                // The row count falls from 2 to 1 once the first pass has run after the delay, or
                // the wait gives up after 10000.
                Assert.True(SpinWait.SpinUntil(() => queued("CurrentEquipmentPartCount") == 1, 10000));
                Assert.Equal("B-200", new PartsDB().GetCurrentEquipmentPartCountEvent().Single().partNumber);
            }
            finally
            {
                periods.OnStop();
            }
        }

        [Fact]
        public void PartCountTuneupSkipsCountsOfEquipmentNotStoredLocally()
        {
            using (var connection = new SQLiteConnection("Data Source=" + g_sDatabase))
            {
                // Part count 8 is deleted before it is inserted, so the insert cannot clash with a
                // row left by an earlier test.
                connection.Execute("DELETE FROM [CurrentEquipmentPartCount]; DELETE FROM [Equipment]; DELETE FROM [Plant]; " +
                    "INSERT INTO [Plant] ([plantId], [plantName], [timeZone]) VALUES (1, 'Plant 1', 'UTC'); " +
                    "INSERT INTO [Equipment] ([equipmentID], [plantId], [equipmentName]) VALUES (1, 1, 'Mill 1'); " +
                    "DELETE FROM [PartCount] WHERE [partCountId] = 8; INSERT INTO [PartCount] ([partCountId], [partCountTypeId]) VALUES (8, 1)");
            }
            DataCache.ClearCache(DataCache.CachedType.EquipmentList);
            // Equipment 2 has no row in the local Equipment table, so its C-300 count is the one
            // the tuneup skips.
            new EquipmentDB().SyncCurrentEquipmentPartCount(new List<CurrentEquipmentPartCount>
            {
                new CurrentEquipmentPartCount { equipmentId = 2, partNumber = "C-300", partCountId = 8, quantity = 1, lastTimeStamp = DateTime.Now },
                new CurrentEquipmentPartCount { equipmentId = 1, partNumber = "A-100", partCountId = 8, quantity = 4, lastTimeStamp = DateTime.Today.AddDays(-2) },
                new CurrentEquipmentPartCount { equipmentId = 1, partNumber = "B-200", partCountId = 8, quantity = 2, lastTimeStamp = DateTime.Now }
            });

            // Runs the tuneup directly, without the time-period service, and expects it to report
            // success.
            Assert.True(new EquipmentDB().TuneupCurrentEquipmentPartCount());
            // The old A-100 count of equipment 1 is gone while C-300 stays, and sorting makes the
            // comparison independent of the returned order.
            Assert.Equal(new[] { "B-200", "C-300" }, new PartsDB().GetCurrentEquipmentPartCountEvent().Select(x => x.partNumber).OrderBy(x => x));
        }
    }
}
