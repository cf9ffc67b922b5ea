using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Elleza.Tests
{
    // The DX service started as the README says (mono-service runs Program.Main and DXWindowsService.OnStart), from a
    // copy of its build with its own UserConfiguration.xml, against the REST stand-in either down or up.
    public class DxServiceStartTests : IDisposable
    {
        private readonly string m_dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DxServiceStartTests-" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly int m_nHttpPort = DxServiceRestFixture.FreePort();
        private readonly int m_nRestPort = DxServiceRestFixture.FreePort();
        private Process m_oService;

        public DxServiceStartTests()
        {
            DxServiceProcess.CopyBuild(m_dir);
            File.WriteAllText(Path.Combine(m_dir, "UserConfiguration.xml"),
                "<UserConfiguration><WCFRestServiceURL>http://127.0.0.1:" + m_nRestPort + "/</WCFRestServiceURL>" +
                "<SSDPIdentifier>" + Guid.NewGuid() + "</SSDPIdentifier><BatchRecordsCount>100</BatchRecordsCount><MaxRetries>5</MaxRetries>" +
                "<HTTPServerPort>" + m_nHttpPort + "</HTTPServerPort><DCIPort>" + DxServiceRestFixture.FreePort() + "</DCIPort></UserConfiguration>");
        }

        private void startService()
        {
            m_oService = DxServiceProcess.Start(m_dir);
        }

        // True once GET on the route gives an HTTP answer with a success status, within the seconds given.
        private bool answers(string p_sRoute, int p_nSeconds = 60)
        {
            var dtUntil = DateTime.Now.AddSeconds(p_nSeconds);
            do
            {
                try
                {
                    using (var oResponse = (HttpWebResponse)WebRequest.Create("http://localhost:" + m_nHttpPort + "/" + p_sRoute).GetResponse())
                        return true;
                }
                catch (WebException)
                {
                    Thread.Sleep(500);
                }
            } while (DateTime.Now < dtUntil);
            return false;
        }

        [Fact]
        public void RestDownOpensOnlyTheMinimumHosts()
        {
            startService();

            Assert.True(answers("Elleza.DX.CConfigManagerService?wsdl"));
            Assert.True(answers("Elleza.DX.CCompositeService?wsdl"));
            Assert.True(answers("Elleza.DX.AlertService?wsdl"));
            Assert.False(answers("Elleza.DX.DxProxyService/DxStatus/", 2));
        }

        [Fact]
        public void HostsThatCannotOpenAreEachLogged()
        {
            // Another program holds the service's HTTP port.
            var oPortHolder = new TcpListener(IPAddress.Any, m_nHttpPort);
            oPortHolder.Start();
            try
            {
                startService();

                var sErrorLog = Path.Combine(m_dir, "Logs", "Common", "Error.log");
                Func<string> errors = () => { try { using (var oReader = new StreamReader(new FileStream(sErrorLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) return oReader.ReadToEnd(); } catch (IOException) { return ""; } };
                Assert.True(SpinWait.SpinUntil(() => errors().Contains("AlertService could not open"), 60000));
                Assert.Contains("CConfigManagerService could not open", errors());
                Assert.Contains("CCompositeService could not open", errors());
            }
            finally
            {
                oPortHolder.Stop();
            }
        }

        [Fact]
        public void RestUpStartsTheFullServices()
        {
            File.WriteAllText(Path.Combine(m_dir, "rest.json"), "{}");
            var oRest = RestServer.Program.Start(m_nRestPort, Path.Combine(m_dir, "rest.json"));
            try
            {
                startService();

                Assert.True(answers("Elleza.DX.DxProxyService/DxStatus/"));
            }
            finally
            {
                oRest.Abort();
            }
        }

        public void Dispose()
        {
            DxServiceProcess.Stop(m_oService);
            try { Directory.Delete(m_dir, true); } catch (IOException) { }
        }
    }

    // The DX service as the README starts it: a copy of its build in a folder of its own, run by mono-service.
    internal static class DxServiceProcess
    {
        internal static void CopyBuild(string p_sDir)
        {
            foreach (var sFile in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                if (sFile.EndsWith(".dll") || sFile.EndsWith(".exe") || sFile.EndsWith(".config"))
                    File.Copy(sFile, Path.Combine(p_sDir, Path.GetFileName(sFile)));
            }
        }

        internal static Process Start(string p_sDir)
        {
            // mono-service.exe itself: the mono-service shell wrapper splits a service name with a space.
            var sMonoService = Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "mono-service.exe");
            var oStart = new ProcessStartInfo("mono", sMonoService + " -l:" + Path.Combine(p_sDir, "dx.lock") + " -d:" + p_sDir +
                " \"-n:DataXchange IXRORIO\" " + Path.Combine(p_sDir, "Elleza.IXRORIO.Service.DXService.exe")) { UseShellExecute = false };
            oStart.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(oStart);
        }

        // SIGTERM (mono-service stops the service), then a kill if it has not ended within 20 s.
        internal static void Stop(Process p_oService)
        {
            if (p_oService != null && !p_oService.HasExited)
            {
                Process.Start("kill", p_oService.Id.ToString()).WaitForExit();
                if (!p_oService.WaitForExit(20000))
                    p_oService.Kill();
            }
        }
    }
}
