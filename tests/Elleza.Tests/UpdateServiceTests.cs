/*
 * Tests the update service against a real DX service run by mono-service. The constructor writes
 * Settings.xml as "old" and compiles a DX program that logs OnStart and OnStop to service.txt. It
 * registers and starts that program and builds an update zip with a new Settings.xml and a Modules
 * file. Each test seeds either a SQLite settings database or, with a broken database,
 * TempSettings.txt. It then runs UpdateProcessingService through Tick and checks the DX files, the
 * backup, the logged restart and the flags. Dispose stops DX if its log ends in OnStart, then
 * removes TempSettings.txt, the registry key and the root folder.
 */
using Dapper;
using Elleza.IXRORIO.Service.UpdateService;
using Elleza.IXRORIO.Service.UpdateService.DB;
using Ionic.Zip;
using Microsoft.CSharp;
using Microsoft.Win32;
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ServiceController = ServiceControlManager.ServiceController;

namespace Elleza.Tests
{
    // Each test registers a DX service (a small ServiceBase program run by mono-service) in Mono's registry, with a
    // folder holding its database, and lets the update service tick once.
    public class UpdateServiceTests : IDisposable
    {
        private const string DxServiceName = "Elleza DataXchange IXRORIO Service";
        /// <summary>
        /// Only the path is set here; the constructor's CreateDirectory for the DX subfolder also
        /// creates this root.
        /// </summary>
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "UpdateServiceTests-" + Guid.NewGuid().ToString("N"));
        private readonly string m_dxPath;
        private readonly string m_zipPath;
        private readonly ServiceController m_dx = new ServiceController(DxServiceName);

        /// <summary>
        /// The value is overwritten unconditionally, giving each test run its own registry.
        /// </summary>
        static UpdateServiceTests()
        {
            // Mono reads it once, at the first use of the registry; each test run has its own.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "UpdateServiceTests-registry-" + Guid.NewGuid().ToString("N")));
        }

        public UpdateServiceTests()
        {
            m_dxPath = Directory.CreateDirectory(Path.Combine(m_root, "DX")).FullName;
            // "old" is the content the backup must keep and the update must replace with "new".
            File.WriteAllText(Path.Combine(m_dxPath, "Settings.xml"), "old");

            // The GUID gives every test a fresh exe file name.
            string sProgram = Path.Combine(m_dxPath, "Dx" + Guid.NewGuid().ToString("N") + ".exe");
            var oResults = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { "System.dll", "System.ServiceProcess.dll" }, sProgram) { GenerateExecutable = true },
                "class Dx : System.ServiceProcess.ServiceBase { static void Main() { Run(new Dx()); } " +
                "protected override void OnStart(string[] args) { System.IO.File.AppendAllText(\"service.txt\", \"OnStart\\n\"); } " +
                "protected override void OnStop() { System.IO.File.AppendAllText(\"service.txt\", \"OnStop\\n\"); } }");
            Assert.Empty(oResults.Errors);

            // Registers the exe in Mono's registry under the name m_dx uses, so Start can launch
            // it.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\" + DxServiceName))
            {
                key.SetValue("ImagePath", sProgram);
                key.SetValue("DisplayName", DxServiceName);
            }
            // After this start the log reads just OnStart, which UnreadableZipLeavesDxRunning
            // expects to stay unchanged.
            m_dx.Start();

            // The zip sits in an Updates folder outside the DX folder; AssertUpdateApplied checks
            // that no DXService folder is left beside it.
            m_zipPath = Path.Combine(m_root, "Updates", "DXService.zip");
            Directory.CreateDirectory(Path.GetDirectoryName(m_zipPath));
            using (var zip = new ZipFile())
            {
                zip.AddEntry("Settings.xml", "new");
                zip.AddEntry("Modules/Module.txt", "module");
                zip.Save(m_zipPath);
            }
        }

        /// <summary>
        /// The database file lives in the DX folder, so SqliteFailure tests can break it by
        /// overwriting that file.
        /// </summary>
        private string ConnectionString => "data source=" + Path.Combine(m_dxPath, "DXServiceDB.db");

        /// <summary>
        /// Creates only the AppSetting and UploadQueue tables, each with just the columns listed.
        /// The connection is closed before SettingDB opens its own.
        /// </summary>
        private SettingDB MakeDatabase()
        {
            using (var conn = new Devart.Data.SQLite.SQLiteConnection(ConnectionString))
            {
                conn.Open();
                conn.Execute("CREATE TABLE AppSetting (AppSettingId INTEGER PRIMARY KEY, AppSetting TEXT, AppSettingValue TEXT); CREATE TABLE UploadQueue (UploadQueueId INTEGER PRIMARY KEY)");
            }
            return new SettingDB(ConnectionString);
        }

        // What the DX service did: OnStart, OnStop, ...
        private string[] Calls => File.ReadAllLines(Path.Combine(m_dxPath, "service.txt"));

        /// <summary>
        /// One restart appears in the log as the initial start, a stop and a second start.
        /// </summary>
        private static readonly string[] Restarted = { "OnStart", "OnStop", "OnStart" };

        // Runs the update service until DX was restarted (or for p_iWaits quarter seconds, 60 s by default) and the tick has seen it running.
        private void Tick(int p_iWaits = 240)
        {
            var service = new UpdateProcessingService();
            service.OnStart();
            for (int i = 0; i < p_iWaits && Calls.Length < 3; i++)
            {
                Thread.Sleep(250);
            }
            Thread.Sleep(1000);
            service.OnStop();
        }

        private void AssertUpdateApplied()
        {
            Assert.Equal("new", File.ReadAllText(Path.Combine(m_dxPath, "Settings.xml")));
            Assert.Equal("module", File.ReadAllText(Path.Combine(m_dxPath, "Modules", "Module.txt")));
            // Assert.Single both demands exactly one backup folder and returns its path.
            string sBackup = Assert.Single(Directory.GetDirectories(Path.Combine(m_dxPath, "Backups")));
            Assert.Equal("old", File.ReadAllText(Path.Combine(sBackup, "Settings.xml")));
            Assert.False(Directory.Exists(Path.Combine(m_root, "Updates", "DXService")));
            Assert.Equal(Restarted, Calls);
        }

        [Fact]
        public void DownloadedUpdateIsApplied()
        {
            SettingDB db = MakeDatabase();
            // Both the zip path and the ready flag are set; afterwards the flag must be back to
            // false.
            db.UpdateSetting(SettingDB.DownloadedPath, m_zipPath);
            db.UpdateSetting(SettingDB.DownloadedAndAvailable, true);

            Tick();

            AssertUpdateApplied();
            Assert.False(db.GetSettingValue<bool>(SettingDB.DownloadedAndAvailable));
        }

        [Fact]
        public void RestartFlagRestartsDx()
        {
            SettingDB db = MakeDatabase();
            // With only the restart flag set, the files stay as they are; the tick must clear the
            // flag and restart DX once.
            db.UpdateSetting(SettingDB.DXServiceRestart, true);

            Tick();

            Assert.False(db.GetSettingValue<bool>(SettingDB.DXServiceRestart));
            Assert.Equal(Restarted, Calls);
        }

        [Fact]
        public void SqliteFailureTakesZipFromTempSettings()
        {
            // An empty database file makes the SQLite settings fail. TempSettings.txt, in the
            // current directory, then supplies the zip path as key|value.
            File.WriteAllText(Path.Combine(m_dxPath, "DXServiceDB.db"), "");
            File.WriteAllText("TempSettings.txt", SettingDB.DownloadedPath + "|" + m_zipPath);

            Tick();

            AssertUpdateApplied();
        }

        [Fact]
        public void SqliteFailureAppliesTheUpdateOnce()
        {
            File.WriteAllText(Path.Combine(m_dxPath, "DXServiceDB.db"), "");
            File.WriteAllText("TempSettings.txt", SettingDB.DownloadedPath + "|" + m_zipPath);

            Tick();
            // AssertUpdateApplied demands one backup and exactly one restart, so a second
            // application by this service would fail it.
            var second = new UpdateProcessingService(); // its first tick finds the update done
            second.OnStart();
            Thread.Sleep(5000);
            second.OnStop();

            AssertUpdateApplied();
        }

        [Fact]
        public void UnreadableZipLeavesDxRunning()
        {
            File.WriteAllText(m_zipPath, "not a zip");
            SettingDB db = MakeDatabase();
            db.UpdateSetting(SettingDB.DownloadedPath, m_zipPath);
            db.UpdateSetting(SettingDB.DownloadedAndAvailable, true);

            // No restart is expected, so Tick(20) waits at most 5 s instead of the full 60.
            Tick(20);

            Assert.Equal(new[] { "OnStart" }, Calls);
            Assert.Equal("old", File.ReadAllText(Path.Combine(m_dxPath, "Settings.xml")));
            // The flag stays true, and DX shows only its first OnStart with Settings.xml still
            // "old".
            Assert.True(db.GetSettingValue<bool>(SettingDB.DownloadedAndAvailable));
        }

        public void Dispose()
        {
            // Waits for OnStop as in the other test class, so no running DX holds files while the
            // root is deleted.
            if (Calls.Last() == "OnStart")
            {
                m_dx.Stop();
                while (Calls.Last() != "OnStop")
                {
                    Thread.Sleep(250);
                }
            }
            File.Delete("TempSettings.txt"); // the update service keeps it in its current directory
            // Without the false argument, DeleteSubKeyTree throws if the key is missing.
            Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Services\" + DxServiceName);
            Directory.Delete(m_root, true);
        }
    }
}
