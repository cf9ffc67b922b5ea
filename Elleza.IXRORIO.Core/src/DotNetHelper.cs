using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace Elleza.IXRORIO.Core
{
    public static class DotNetHelper
    {
        /// <summary>
        /// This will obtain the Net Framework Verion using registry
        /// </summary>
        public static string AppUsageFramework => Get45PlusFromRegistry();


        /// <summary>
        /// This will obtain the Net Framework Version using registry
        /// </summary>
        /// <returns>a  string of .Net version</returns>
        public static string Get45PlusFromRegistry()
        {
            // The 32-bit registry view is forced so the lookup reads the same key from 32-bit and
            // 64-bit processes.
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                if (baseKey != null && baseKey.GetValue("Release") != null)
                {
                    // The Release value is cast straight to int, so a non-DWORD value would throw
                    // here.
                    return mapKeyToVersion((int)baseKey.GetValue("Release"));
                }
                // "4.4.0" marks that no 4.5+ release key was found.
                return "4.4.0";
            }
        }

        /// <summary>
        /// This will obtain the .Net Core Framework Version by filesystem if failed then by registry
        /// </summary>
        /// <returns>a  string of .Net Core version</returns>
        public static string GetDotNetCoreVersion()
        {
            // First of all we check into the file system to get the verion number 
            string version = getDotNetCoreVersionFromFileSystem();

            // if the file system record is not found then we will get the version from the registry
            if (string.IsNullOrWhiteSpace(version))
            {
                version = getDotNetCoreVersionFromRegistry();
            }

            // Finally return the .Net Core version
            return version;
        }

        /// <summary>
        /// This will obtain the Net  framework Version using registry as well as dotnet core framework using File System
        /// </summary>
        /// <returns>a  string of Dotnet version</returns>
        public static string GetDotNetVersion()
        {
            string dotNetVersion = Get45PlusFromRegistry();
            string dotNetCoreVersion = GetDotNetCoreVersion();
            if (!string.IsNullOrEmpty(dotNetCoreVersion))
            {
                // Example result with both runtimes present: "4.8|6.0.5".
                dotNetVersion += "|" + dotNetCoreVersion;
            }
            return dotNetVersion;
        }

        /// <summary>
        /// This function maps .Net version by the release key
        /// </summary>
        /// <param name="releaseKey">The key to identify the .Net version</param>
        /// <returns>returns the .Net version</returns>
        private static string mapKeyToVersion(int releaseKey)
        {
            // Thresholds must stay in descending order, because the first match wins; a new
            // release goes at the top.
            if (releaseKey >= 533320)
            {
                return "4.8.1";
            }
            if (releaseKey >= 528040)
            {
                return "4.8";
            }
            if (releaseKey >= 461808)
            {
                return "4.7.2";
            }
            if (releaseKey >= 461308)
            {
                return "4.7.1";
            }
            if (releaseKey >= 460798)
            {
                return "4.7.0";
            }
            if (releaseKey >= 394802)
            {
                return "4.6.2";
            }
            if (releaseKey >= 394254)
            {
                return "4.6.1";
            }
            if (releaseKey >= 393295)
            {
                return "4.6.0";
            }
            if (releaseKey >= 379893)
            {
                return "4.5.2";
            }
            if (releaseKey >= 378675)
            {
                return "4.5.1";
            }
            if (releaseKey >= 378389)
            {
                return "4.5.0";
            }
            // This code should never execute. A non-null release key should mean
            // that 4.5 or later is installed.
            return "4.4.0";
        }

        /// <summary>
        /// This will obtain the Net Core Version with help of File System.
        /// </summary>
        /// <returns>a  string of .Net version</returns>
        private static string getDotNetCoreVersionFromFileSystem()
        {
            string netCoreVersion = string.Empty;
            try
            {
                // Looks on the drive the entry assembly runs from; GetEntryAssembly is null when
                // hosted unmanaged, which the catch absorbs.
                string drive = Path.GetPathRoot(System.Reflection.Assembly.GetEntryAssembly().Location);
                string programFilesDirectoryName = Environment.Is64BitOperatingSystem ? "Program Files" : "Program Files (x86)";
                string paramPath = Path.Combine(drive, $@"{programFilesDirectoryName}\dotnet\shared\Microsoft.AspNetCore.App");

                if (Directory.Exists(paramPath))
                {
                    // Get the folder name as version listed with folder name eg: 2.1.21 folder listed on File System
                    string versionFromFileSystem = Directory.GetDirectories(paramPath).Select(Path.GetFileName).OrderBy(x => new Version(x)).Last();

                    // get the latest version into the netCoreVersion
                    netCoreVersion = versionFromFileSystem;
                }
            }
            catch
            {
                // This method should never throw any error
            }
            return netCoreVersion;
        }

        /// <summary>
        /// This will obtain the Net Core Version with help of registry.
        /// </summary>
        /// <returns>a  string of .Net version</returns>
        private static string getDotNetCoreVersionFromRegistry()
        {
            string netCoreVersion = string.Empty;
            try
            {
                // get architecture e.g. 'x86'
                string arch = Environment.Is64BitOperatingSystem ? "x64" : "x86";

                //get runtime folder directory
                string parentDirectory = $@"SOFTWARE\WOW6432Node\dotnet\Setup\InstalledVersions\{arch}\sharedfx\Microsoft.AspNetCore.App\";

                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(parentDirectory, false))
                {
                    if (key != null)
                    {
                        // The value names under the key are the version strings; an empty key
                        // makes Last throw, which the catch turns into an empty result.
                        netCoreVersion = key.GetValueNames().OrderBy(x => new Version(x)).Last();
                    }
                }
            }
            catch
            {
                // This method should never throw any error.
            }

            return netCoreVersion;
        }
    }
}
