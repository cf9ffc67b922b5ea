// Stand-in for System.ServiceProcess.ServiceController and the Windows service control manager behind it, which Mono
// does not implement on Linux (every call throws NotImplementedException). A service is a key under
// HKLM\SYSTEM\CurrentControlSet\Services in Mono's own registry (kept in files; MONO_REGISTRY_PATH names their folder)
// whose ImagePath names a ServiceBase program and whose DisplayName keeps its name (Mono's registry keeps key names in
// lower case). It runs under mono-service, which writes its process id to its default lock file /tmp/<program>.lock.
// Only services so registered are seen, and only a process whose command line names the program is signalled.
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;

namespace ServiceControlManager
{
    public class ServiceController : IDisposable
    {
        private const string ServicesKey = @"SYSTEM\CurrentControlSet\Services";

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; }

        public static ServiceController[] GetServices()
        {
            using (RegistryKey services = Registry.LocalMachine.OpenSubKey(ServicesKey))
            {
                return (services?.GetSubKeyNames() ?? new string[0])
                    .Select(name => new ServiceController((string)Registry.GetValue(services.Name + "\\" + name, "DisplayName", name)))
                    .ToArray();
            }
        }

        private string ImagePath
        {
            get { return (string)Registry.GetValue(Registry.LocalMachine.Name + "\\" + ServicesKey + "\\" + ServiceName, "ImagePath", null) ?? throw new InvalidOperationException("Service " + ServiceName + " was not found."); }
        }

        private int ProcessId
        {
            get { return int.Parse(File.ReadAllText("/tmp/" + Path.GetFileName(ImagePath) + ".lock").Trim()); }
        }

        // Stopped unless the process in the lock file runs the program; running once mono-service has called OnStart
        // and waits for SIGTERM, which it catches from then on.
        public ServiceControllerStatus Status
        {
            get
            {
                try
                {
                    string sProcess = "/proc/" + ProcessId + "/";
                    if (!File.ReadAllText(sProcess + "cmdline").Contains(Path.GetFileName(ImagePath)))
                    {
                        return ServiceControllerStatus.Stopped;
                    }
                    string sCaught = File.ReadAllLines(sProcess + "status").First(line => line.StartsWith("SigCgt:")).Substring(7).Trim();
                    return (Convert.ToUInt64(sCaught, 16) & (1UL << 14)) != 0 ? ServiceControllerStatus.Running : ServiceControllerStatus.StartPending;
                }
                catch (Exception ex) when (ex is IOException || ex is FormatException) // no process, or its lock file half written
                {
                    return ServiceControllerStatus.Stopped;
                }
            }
        }

        // Like the control manager, waits up to 30 seconds for the service to start.
        public void Start()
        {
            Run("mono-service", "-d:" + Path.GetDirectoryName(ImagePath) + " " + ImagePath);
            for (int i = 0; i < 120 && Status != ServiceControllerStatus.Running; i++)
            {
                Thread.Sleep(250);
            }
            if (Status != ServiceControllerStatus.Running)
            {
                throw new InvalidOperationException("Service " + ServiceName + " did not start (is a stale lock file left in /tmp?).");
            }
        }

        // mono-service calls OnStop on SIGTERM, then ends and removes its lock file.
        public void Stop()
        {
            if (Status != ServiceControllerStatus.Running)
            {
                throw new InvalidOperationException("Service " + ServiceName + " is not running.");
            }
            Run("kill", ProcessId.ToString());
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            while (Status != desiredStatus)
            {
                Thread.Sleep(250);
            }
        }

        private static void Run(string fileName, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
            }
        }

        public void Dispose()
        {
        }
    }
}
