using System;
using System.IO;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXService
{
    /// <summary>
    /// Tells ProcessUpdateServiceUpdates whether an update keeps being applied over and over. Each
    /// attempt leaves a zip in the Updates folder (the update service's earlier UpdateService.zip is
    /// moved aside as UpdateService_guid.zip); more than MAX_ATTEMPTS zips written within LOOP_WINDOW
    /// is a loop. Once a loop is reported, the update stays on hold for LOOP_WINDOW.
    /// </summary>
    public static class UpdateServiceHelper
    {
        private const int MAX_ATTEMPTS = 3;
        private static readonly TimeSpan LOOP_WINDOW = TimeSpan.FromHours(24);

        public static DateTime LastDxServiceLoopValidation { get; set; } = DateTime.MinValue;
        public static DateTime LastUpdateServiceLoopValidation { get; set; } = DateTime.MinValue;

        public static bool IsDxServiceUpdateOnHold => DateTime.Now - LastDxServiceLoopValidation < LOOP_WINDOW;
        public static bool IsUpdateServiceOnHold => DateTime.Now - LastUpdateServiceLoopValidation < LOOP_WINDOW;

        public static bool ValidateDxServiceUpdateInALoop(string p_updatesFolderPath)
        {
            return countRecentZips(p_updatesFolderPath, x => !x.StartsWith("UpdateService", StringComparison.OrdinalIgnoreCase)) > MAX_ATTEMPTS;
        }

        public static bool ValidateUpdateServiceInALoop(string p_updatesFolderPath)
        {
            return countRecentZips(p_updatesFolderPath, x => x.StartsWith("UpdateService_", StringComparison.OrdinalIgnoreCase)) > MAX_ATTEMPTS;
        }

        private static int countRecentZips(string p_folderPath, Func<string, bool> p_nameFilter)
        {
            if (!Directory.Exists(p_folderPath))
            {
                return 0;
            }

            var dtSince = DateTime.Now - LOOP_WINDOW;
            return new DirectoryInfo(p_folderPath).GetFiles("*.zip")
                .Count(x => p_nameFilter(x.Name) && x.LastWriteTime >= dtSince);
        }
    }
}
