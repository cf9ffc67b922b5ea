/*
 * Sets up a version-1.0 update service and checks that one periodic update check fetches version
 * 2.0 of both programs. The test compiles a small ServiceBase program, registers it in Mono's
 * registry and starts it. It then rewrites the REST fixture's data file so the server announces
 * version 2.0 of DX and of the update service, with a zip for each. After reloading the server and
 * resetting the client, it makes one CheckForUpdates call. It checks that the DX zip was
 * downloaded and flagged in SettingDB, and that the update-service zip was unpacked beside the
 * running service, with one backup and one restart. Dispose stops the service, removes its
 * registry entry and temporary folder, then runs the fixture's own cleanup.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXService;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using Ionic.Zip;
using Microsoft.CSharp;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System.CodeDom.Compiler;
using Xunit;
using ServiceController = ServiceControlManager.ServiceController;

namespace Elleza.Tests
{
    /// <summary>
    /// The periodic update check (SyncService.CheckForUpdates): a new DX version is fetched and flagged for the update
    /// service, and a new update-service version is fetched and put in place of the update service.
    /// </summary>
    public class DxServiceSelfUpdateTests : DxServiceRestFixture, IDisposable
    {
        /// <summary>
        /// This one name keys the registry entry, the ServiceController and the cleanup, so all
        /// three refer to the same service.
        /// </summary>
        private const string UpdateServiceName = "Elleza DataXchange IXRORIO Update Service";
        /// <summary>
        /// The GUID gives every test instance its own folder, created as the field is initialised
        /// and deleted in Dispose.
        /// </summary>
        private readonly string m_root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DxServiceSelfUpdateTests-" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly ServiceController m_updateService = new ServiceController(UpdateServiceName);

        /// <summary>
        /// An existing MONO_REGISTRY_PATH is left in place, so this process keeps any registry path
        /// already chosen.
        /// </summary>
        static DxServiceSelfUpdateTests()
        {
            // Mono reads it once, at the first use of the registry.
            if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "DxServiceSelfUpdateTests-registry-" + Guid.NewGuid().ToString("N")));
        }

        [Fact]
        public void NewVersionsAreDownloadedAndTheUpdateServiceReplaced()
        {
            // The installed update service: a ServiceBase program of version 1.0 under mono-service.
            var sUpdateService = Directory.CreateDirectory(Path.Combine(m_root, "UpdateService")).FullName;
            var oResults = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { "System.dll", "System.ServiceProcess.dll" }, Path.Combine(sUpdateService, "Elleza.IXRORIO.Service.UpdateService.exe")) { GenerateExecutable = true },
                "[assembly: System.Reflection.AssemblyFileVersion(\"1.0.0.0\")] class U : System.ServiceProcess.ServiceBase { static void Main() { Run(new U()); } " +
                "protected override void OnStart(string[] args) { System.IO.File.AppendAllText(\"service.txt\", \"OnStart\\n\"); } " +
                "protected override void OnStop() { System.IO.File.AppendAllText(\"service.txt\", \"OnStop\\n\"); } }");
            // Without this check, a compile error would only surface later as a failed service
            // start.
            Assert.Empty(oResults.Errors);
            // Registers the compiled exe under the service name so the ServiceController can find
            // and start it.
            using (var key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\" + UpdateServiceName))
            {
                key.SetValue("ImagePath", Path.Combine(sUpdateService, "Elleza.IXRORIO.Service.UpdateService.exe"));
                key.SetValue("DisplayName", UpdateServiceName);
            }
            // Starting writes the first OnStart of the expected OnStart, OnStop, OnStart sequence.
            m_updateService.Start();

            // The server names version 2.0 of both and serves their zips.
            var sData = Path.GetDirectoryName(g_sDataFile);
            // The Files entries name the zips by bare file name, so both are saved in the data
            // file's folder.
            using (var zip = new ZipFile()) { zip.AddEntry("Settings.xml", "dx 2.0"); zip.Save(Path.Combine(sData, "dx-2.0.zip")); }
            using (var zip = new ZipFile()) { zip.AddEntry("Update.txt", "update service 2.0"); zip.Save(Path.Combine(sData, "update-2.0.zip")); }
            var data = JObject.Parse(File.ReadAllText(g_sDataFile));
            // Replaces the whole AppSetting array, so only these three settings are served.
            data["AppSetting"] = new JArray(
                new JObject { ["AppSettingResourceKey"] = "DxService.CurrentVersion", ["AppSettingValue"] = "2.0.0.0" },
                new JObject { ["AppSettingResourceKey"] = "DxUpdateService.CurrentVersion", ["AppSettingValue"] = "2.0.0.0" },
                new JObject { ["AppSettingResourceKey"] = "DxUpdateService.CurrentVersion.FileLocation", ["AppSettingValue"] = "update-2.0.zip" });
            data["Files"] = new JObject { ["DownloadLatestVersion"] = "dx-2.0.zip", ["DownloadUpdateServiceLatestVersion"] = "update-2.0.zip" };
            File.WriteAllText(g_sDataFile, data.ToString());
            // The server must reload the edited file, and the client must reset its connection
            // string, before the update check runs.
            RestServer.Handler.Load(g_sDataFile);
            RestClient.Current.ResetConnectionString();
            var sync = new SyncService();
            // The closing FindDxService lookup finds the service by this machine's host name.
            var sId = sync.CheckServiceID(true);

            sync.CheckForUpdates();

            var settings = new SettingDB();
            Assert.True(settings.GetSettingValue(SettingDB.DxServiceLatestDownloadedAndAvailable, false));
            var sDownloaded = settings.GetSettingValue<string>(SettingDB.DxServiceLatestDownloadedPath, null);
            Assert.Equal(File.ReadAllBytes(Path.Combine(sData, "dx-2.0.zip")), File.ReadAllBytes(sDownloaded));
            Assert.Equal("update service 2.0", File.ReadAllText(Path.Combine(sUpdateService, "Update.txt")));
            // Exactly one folder under Backups shows the update service was replaced exactly once.
            Assert.Single(Directory.GetDirectories(Path.Combine(sUpdateService, "Backups")));
            Assert.Equal(new[] { "OnStart", "OnStop", "OnStart" }, File.ReadAllLines(Path.Combine(sUpdateService, "service.txt")));
            Assert.Equal("1.0.0.0", RestClient.Current.FindDxService(new FindDxService { DxServiceHostName = Dns.GetHostName() }).updateServiceInstalledVersion);
            // The downloaded zip's path comes from SettingDB, so it is removed here rather than
            // with m_root.
            File.Delete(sDownloaded);
        }

        /// <summary>
        /// Stops the service only if its last logged call is OnStart. Stop can return before OnStop
        /// runs, so the loop polls the log every 250 ms until OnStop appears, and only then are the
        /// files deleted.
        /// </summary>
        public new void Dispose()
        {
            var sCalls = Path.Combine(m_root, "UpdateService", "service.txt");
            if (File.Exists(sCalls) && File.ReadAllLines(sCalls).Last() == "OnStart")
            {
                m_updateService.Stop();
                while (File.ReadAllLines(sCalls).Last() != "OnStop")
                {
                    Thread.Sleep(250);
                }
            }
            // The false argument means a missing key raises no exception.
            Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Services\" + UpdateServiceName, false);
            // Any IOException from the recursive delete is ignored, so base.Dispose still runs.
            try { Directory.Delete(m_root, true); } catch (IOException) { }
            base.Dispose();
        }
    }
}
