/*
 * Installs update packages for another Windows service on a 30-second timer. Each tick finds that
 * service's SQLite database and checks whether a downloaded zip is flagged as available. If so, it
 * extracts the zip, waits on the upload queue, stops the service, backs up and overwrites its
 * files, then starts it again. When the database cannot be read, the package path comes instead
 * from a pipe-delimited TempSettings.txt, which working ticks keep filled. Ticks share a static
 * in-progress flag, a static retry counter and the service's status recorded before stopping.
 * OnStart creates the timer and OnStop disposes it.
 */
using Ionic.Zip;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.UpdateService.DB;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using ServiceController = ServiceControlManager.ServiceController;

namespace Elleza.IXRORIO.Service.UpdateService
{
    public class UpdateProcessingService
    {
        /// <summary>
        /// The callback and timer are kept in fields so the timer stays referenced for the
        /// service's lifetime and OnStop can dispose it.
        /// </summary>
        private TimerCallback m_timerCallBack;
        private Timer m_timerThread;
        /// <summary>
        /// Filled on the first tick by FindConnectionString. m_dxServicePath is the installed
        /// service folder and ends with a backslash, and ReplaceUpdateFiles appends the backup
        /// folder to it directly.
        /// </summary>
        private string m_connectionString;
        private string m_dxServicePath;
        private string m_dxServiceName;
        /// <summary>
        /// Set only when the managed service is seen Running and is then stopped.
        /// StartTheServiceAferUpdate starts the service again only in that case. Nothing resets
        /// this field to null, so it keeps its value across later ticks.
        /// </summary>
        private ServiceControllerStatus? m_serviceStatus = null;
        /// <summary>
        /// Retry count for ReplaceAllFiles. Because it is static, all recursion levels share it. It
        /// is reset to zero before and after each replace, so each update gets at most five
        /// retries.
        /// </summary>
        static int g_counter = 0;
        /// <summary>
        /// Static guard so that a tick arriving while an earlier tick is still updating skips the
        /// update; System.Threading.Timer callbacks can overlap. It is cleared when an update
        /// finishes and in the catch block of WorkerFunction.
        /// </summary>
        static bool b_updatingDxServiceInProgress = false;

        /// <summary>
        /// Folder names left out of backups. They are compared by exact, case-sensitive name at
        /// every depth, which also keeps earlier backups from being copied into new ones.
        /// </summary>
        readonly List<string> m_directoriesList = new List<string> { "Backups", "Updates", "logs" };

        public void OnStart()
        {
            try
            {
                long intervalInMilliSeconds = 30000; // 30 seconds
                m_timerCallBack = new TimerCallback(WorkerFunction);
                // A due time of 0 makes the first tick run immediately; after that it runs every
                // 30 seconds.
                m_timerThread = new Timer(m_timerCallBack, null, 0, intervalInMilliSeconds);

                DXLogger.Debug("Initialize Debug Logging", "");

                DXLogger.Error("Initialize Error Logging", "");
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
        }

        private void WorkerFunction(object State)
        {
            try
            {
                // Once a connection string is set, the service search is not repeated on later
                // ticks.
                if (string.IsNullOrEmpty(m_connectionString))
                {
                    FindConnectionString();
                }

                var db = new SettingDB(m_connectionString);
                Dictionary<string, string> dicSettings = new Dictionary<string, string>();

                // Probes the database with a single read. Any exception sends this tick to the
                // file-based branch below.
                bool bHasSqliteError = this.hasSqliteError(db);

                if (!bHasSqliteError)
                {
                    // While the database works, the package path is copied into TempSettings.txt
                    // so a later tick that cannot read the database still finds it. This rewrites
                    // the file with only this one line.
                    var sZipFStempSettingFilepath = db.GetSettingValue<string>(SettingDB.DownloadedPath, "");
                    if (!string.IsNullOrEmpty(sZipFStempSettingFilepath))
                    {
                        this.updateSettingToFile(SettingDB.DownloadedPath, sZipFStempSettingFilepath);
                    }
                }

                // Checked after the copy above, so the file stays current even on a tick that
                // skips the update.
                if (b_updatingDxServiceInProgress)
                {
                    DXLogger.Debug("UpdateProcessingService.WorkerFunction" + DateTime.Now.ToString() + " the DX Update Process currently in progress, the process has been bypassed", "");
                }
                else if (bHasSqliteError)
                {
                    // File-based branch: nothing is read from the database here. The package path
                    // comes only from TempSettings.txt, and ShutDownServiceForUpdate is told to
                    // skip the pending-upload count.
                    dicSettings = this.readSettingsFromFile();
                    string zipFSpath = this.getSettingValueFromDictionary(dicSettings, SettingDB.DownloadedPath, "");

                    if (string.IsNullOrEmpty(zipFSpath))
                    {
                        DXLogger.Error("Updating DXService: Could not update DXService because DownloadedPath for the DXService.zip was not found in the TempSettings.txt", "");
                    }
                    else
                    {
                        FileInfo fi = new FileInfo(zipFSpath);

                        // Packages whose file was created before this fixed cutoff are left alone.
                        if (fi.CreationTime >= new DateTime(2024, 6, 1))
                        {
                            DXLogger.Debug("Updating DXService: HasSqliteError Start", "");

                            // Set before any file work, so that an exception anywhere below makes
                            // the catch block start the stopped service again.
                            b_updatingDxServiceInProgress = true;

                            DXLogger.Debug("Updating DXService: HasSqliteError Extract Update Files - Start", "");
                            var extractedFilesPath = this.extractUpdateFiles(zipFSpath);
                            DXLogger.Debug("Updating DXService: HasSqliteError Extract Update Files - End", "");

                            DXLogger.Debug("Updating DXService: HasSqliteError Shut Down Service For Update - Start", "");
                            this.ShutDownServiceForUpdate(db, bHasSqliteError);
                            DXLogger.Debug("Updating DXService: HasSqliteError Shut Down Service For Update - End", "");

                            g_counter = 0;
                            DXLogger.Debug("Updating DXService: HasSqliteError Replace Update Files - Start", "");
                            bool bUpdateSucceeded = this.ReplaceUpdateFiles(extractedFilesPath, m_dxServicePath);
                            DXLogger.Debug("Updating DXService: HasSqliteError Replace Update Files - End", "");

                            if (bUpdateSucceeded)
                            {
                                // Clearing the path in the file marks the package as installed, so
                                // later ticks on this branch do not install it again. If the
                                // replace failed, the path stays and a later tick retries.
                                this.updateSettingToFile(dicSettings, SettingDB.DownloadedPath, "");
                            }

                            DXLogger.Debug("Updating DXService: HasSqliteError Start The Service After Update - Start", "");
                            this.StartTheServiceAferUpdate();
                            DXLogger.Debug("Updating DXService: HasSqliteError Start The Service After Update - End", "");

                            b_updatingDxServiceInProgress = false;

                            DXLogger.Debug("Updating DXService: HasSqliteError End", "");
                        }
                    }
                }
                else // Code Block that normally runs, When there is no Sqlite Error encountered
                {
                    // When this restart marker is true, this tick skips both the update and the
                    // restart request.
                    bool bServiceRestartDetected = db.GetSettingValue<bool>(SettingDB.DXUpdateServiceRestart, false);

                    if (bServiceRestartDetected == false)
                    {
                        var bHasNewVersion = db.GetSettingValue<bool>(SettingDB.DownloadedAndAvailable, false);

                        if (bHasNewVersion == true)
                        {
                            DXLogger.Debug("Updating DXService : Start", "");

                            b_updatingDxServiceInProgress = true;

                            DXLogger.Debug("Updating DXService: Extract Update Files - Start", "");
                            // ExtractUpdateFiles also copies the package path into
                            // TempSettings.txt before unpacking.
                            var extractedFilesPath = this.ExtractUpdateFiles(db);
                            DXLogger.Debug("Updating DXService: Extract Update Files - End", "");

                            // Read again because extraction can take a while. If the marker was
                            // set in the meantime, the extracted folder is deleted instead of
                            // installed. DownloadedAndAvailable stays true, so the package is
                            // picked up on a later tick.
                            bServiceRestartDetected = db.GetSettingValue<bool>(SettingDB.DXUpdateServiceRestart, false);

                            if (bServiceRestartDetected == false)
                            {
                                DXLogger.Debug("Updating DXService: Shut Down Service For Update - Start", "");
                                this.ShutDownServiceForUpdate(db);
                                DXLogger.Debug("Updating DXService: Shut Down Service For Update - End", "");

                                g_counter = 0;
                                DXLogger.Debug("Updating DXService: Replace Update Files - Start", "");
                                bool bUpdateSucceeded = this.ReplaceUpdateFiles(extractedFilesPath, m_dxServicePath);
                                DXLogger.Debug("Updating DXService: Replace Update Files - End", "");

                                if (bUpdateSucceeded)
                                {
                                    // Stored as "False", which later reads as false, so the same
                                    // package is not installed twice.
                                    db.UpdateSetting(SettingDB.DownloadedAndAvailable, false);
                                }

                                DXLogger.Debug("Updating DXService: Start The Service After Update - Start", "");
                                this.StartTheServiceAferUpdate();
                                DXLogger.Debug("Updating DXService: Start The Service After Update - End", "");

                                b_updatingDxServiceInProgress = false;
                            }
                            else
                            {
                                DXLogger.Debug("Updating DXService: Delete Extracted Files - Start", "");
                                Directory.Delete(extractedFilesPath, true);
                                DXLogger.Debug("Updating DXService: Delete Extracted Files - End", "");

                                b_updatingDxServiceInProgress = false;
                            }

                            DXLogger.Debug("Updating DXService: End", "");
                        }


                        // A restart request is honoured only when no restart marker was seen. The
                        // flag is cleared before restarting, so a restart that throws is not
                        // retried by later ticks.
                        var bRestartRequired = db.GetSettingValue<bool>(SettingDB.DXServiceRestart, false);

                        if (bRestartRequired == true && bServiceRestartDetected == false)
                        {
                            db.UpdateSetting(SettingDB.DXServiceRestart, false);

                            this.RestartDxService();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");

                // If the failure happened mid-update, this releases the guard and tries to bring
                // the managed service back. StartTheServiceAferUpdate does nothing unless the
                // service was recorded as running when it was stopped.
                if (b_updatingDxServiceInProgress)
                {
                    b_updatingDxServiceInProgress = false;

                    try
                    {
                        this.StartTheServiceAferUpdate();
                    }
                    catch (Exception startEx)
                    {
                        DXLogger.Exception(startEx, "");
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when reading one setting throws; the value read is discarded. A
        /// SQLiteException and any other exception both count as a database error; only the logged
        /// text differs.
        /// </summary>
        private bool hasSqliteError(SettingDB p_db)
        {
            bool bHasSqliteError = false;

            try
            {
                // This should succeed
                var sTestForSQliteExceptionSetting = p_db.GetSettingValue<string>(SettingDB.DXUpdateServiceRestart, "");
            }
            catch (Devart.Data.SQLite.SQLiteException sqliteEx)
            {
                bHasSqliteError = true;
                DXLogger.Error("Updating DXService: Encountered Sqlite exception probably due to trying to use the 64-bit sqlite3.dll when the UpdateService is still 32 bit. Error: " + sqliteEx.Message, "");
            }
            catch (Exception ex)
            {
                bHasSqliteError = true;
                DXLogger.Error("Updating DXService: Encountered Sqlite exception. Error: " + ex.Message, "");
            }

            return bHasSqliteError;
        }

        /// <summary>
        /// Returns the stored value for the key, or the default when the key is absent. For
        /// example, an empty dictionary with default "" yields "".
        /// </summary>
        private string getSettingValueFromDictionary(Dictionary<string, string> p_Dictionary, string p_sKey, string p_sDefaultValue = "")
        {
            var sResult = p_sDefaultValue;
            var sFoundValue = p_sDefaultValue;
            if (p_Dictionary.TryGetValue(p_sKey, out sFoundValue))
            {
                sResult = sFoundValue;
            }

            return sResult;
        }

        // This method will be used if we encounter a Sqlite exception, and we should not access
        // the database at all.
        private string extractUpdateFiles(string p_sZipToUnpack)
        {
            // The target folder is the package path with every ".zip" removed, so ...\pkg.zip
            // becomes ...\pkg. Extracted entries overwrite files left there by an earlier attempt.
            // Errors are logged and rethrown so that WorkerFunction's catch block handles
            // recovery.
            string extractedFilesPath = p_sZipToUnpack.Replace(".zip", "");
            ZipFile zipFile;
            try
            {
                if (!Directory.Exists(extractedFilesPath))
                {
                    Directory.CreateDirectory(extractedFilesPath);
                }

                using (zipFile = Ionic.Zip.ZipFile.Read(p_sZipToUnpack))
                {
                    foreach (ZipEntry entry in zipFile)
                    {
                        entry.Extract(extractedFilesPath, ExtractExistingFileAction.OverwriteSilently);
                    }
                }

            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
                throw;
            }

            return extractedFilesPath;
        }

        /// <summary>
        /// Method is added to track the DXUpdateService Restarts.
        /// </summary>
        /// <returns>Dictionary</returns>
        private Dictionary<string, string> readSettingsFromFile()
        {
            // The path is resolved against the process's current directory. ReadAllLines throws if
            // the file does not exist. Lines without a pipe are skipped. The key is the text
            // before the first pipe and the value is the next segment, so "K|a|b" maps K to a. A
            // repeated key makes Add throw.
            string sFP = Path.Combine(Environment.CurrentDirectory, "TempSettings.txt");

            Dictionary<string, string> dicSettings = new Dictionary<string, string>();

            string[] lines = File.ReadAllLines(sFP);

            foreach (var line in lines)
            {
                if (line.Contains("|"))
                {
                    var sValues = line.Split("|".ToCharArray());
                    dicSettings.Add(sValues[0], sValues[1]);
                }
            }

            return dicSettings;
        }

        private void updateSettingToFile(string p_sKey, string p_sValue)
        {
            // Rewrites the whole file with just this one line, dropping every other key it held.
            string sFP = Path.Combine(Environment.CurrentDirectory, "TempSettings.txt");

            List<string> sValues = new List<string>();
            sValues.Add(p_sKey + "|" + p_sValue);

            File.WriteAllLines(sFP, sValues.ToArray());
        }

        /// <summary>
        /// Method is added to track the DXUpdateService Restarts.
        /// </summary>
        private void updateSettingToFile(Dictionary<string, string> p_dicSettings, string p_sKey, string p_sValue)
        {
            // Changes the caller's dictionary in place, then merges it into the file.
            this.updateSettingInDictionary(p_dicSettings, p_sKey, p_sValue);
            this.writeSettingsToFile(p_dicSettings);
        }

        /// <summary>
        /// Method is added to track the DXUpdateService Restarts.
        /// </summary>
        private void updateSettingInDictionary(Dictionary<string, string> p_dicSettings, string p_sKey, string p_sValue)
        {
            if (p_dicSettings.ContainsKey(p_sKey))
            {
                p_dicSettings[p_sKey] = p_sValue;
            }
            else
            {
                p_dicSettings.Add(p_sKey, p_sValue);
            }
        }

        /// <summary>
        /// Method is added to track the DXUpdateService Restarts.
        /// </summary>
        private void writeSettingsToFile(Dictionary<string, string> p_dicSettings)
        {
            string sFP = Path.Combine(Environment.CurrentDirectory, "TempSettings.txt");

            List<string> sValues = new List<string>();
            // Re-reads the file so that keys present only on disk survive; where a key appears in
            // both, the value in p_dicSettings wins. Throws as readSettingsFromFile does if the
            // file is missing.
            Dictionary<string, string> dicTempSettings = this.readSettingsFromFile();


            // Remove Keys that are already in the p_dicSettings since we will be adding it later.
            dicTempSettings = dicTempSettings.Where(x => !p_dicSettings.ContainsKey(x.Key)).ToDictionary(
                                kvp => kvp.Key,
                                kvp => kvp.Value);

            foreach (KeyValuePair<string, string> p in p_dicSettings)
            {
                dicTempSettings.Add(p.Key, p.Value);
            }

            foreach (var s in dicTempSettings)
            {
                sValues.Add(s.Key + "|" + s.Value);
            }

            File.WriteAllLines(sFP, sValues.ToArray());
        }

        /// <summary>
        /// Backs up the installed folder into a time-stamped folder under its Backups folder, then
        /// overwrites the installed folder with the extracted files, then deletes the extracted
        /// folder. Returns the result of ReplaceAllFiles.
        /// </summary>
        bool ReplaceUpdateFiles(string extractedFilesPath, string dxServicePath)
        {
            DirectoryInfo source = new DirectoryInfo(dxServicePath);
            // dxServicePath must end with a backslash, as the value from FindConnectionString
            // does, so that the backup lands inside the service folder. The millisecond timestamp
            // gives each run its own folder.
            string backupPath = dxServicePath + @"Backups\" + DateTime.Now.ToString("MM-dd-yy-HH-mm-ss-fff") + @"\";

            DXLogger.Debug("Updating DXService: Replace Update Files - Backup All Files - Start", "");
            BackupAllFiles(source, new DirectoryInfo(backupPath)); // This is to backup.
            DXLogger.Debug("Updating DXService: Replace Update Files - Backup All Files - End", "");

            DXLogger.Debug("Updating DXService: Replace Update Files - Replace All Files - Start", "");
            var bUpdateSucceeded = ReplaceAllFiles(new DirectoryInfo(extractedFilesPath), source); // This is to replace
            DXLogger.Debug("Updating DXService: Replace Update Files - Replace All Files - End", "");

            // Runs whether or not the replace succeeded, so a failed update has to be extracted
            // from the zip again on a later tick.
            Directory.Delete(extractedFilesPath, true);

            g_counter = 0;

            return bUpdateSucceeded;
        }

        private string ExtractUpdateFiles(SettingDB db)
        {
            // With an empty path, the directory step inside the try block fails, and the exception
            // is logged and rethrown to WorkerFunction.
            var zipFSpath = db.GetSettingValue<string>(SettingDB.DownloadedPath, "");

            if (!string.IsNullOrEmpty(zipFSpath))
            {
                this.updateSettingToFile(SettingDB.DownloadedPath, zipFSpath);
            }

            string extractedFilesPath = zipFSpath.Replace(".zip", "");
            ZipFile zipFile;
            try
            {
                if (!Directory.Exists(extractedFilesPath))
                {
                    Directory.CreateDirectory(extractedFilesPath);
                }

                using (zipFile = Ionic.Zip.ZipFile.Read(zipFSpath))
                {
                    foreach (ZipEntry entry in zipFile)
                    {
                        entry.Extract(extractedFilesPath, ExtractExistingFileAction.OverwriteSilently);
                    }
                }

            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
                throw;
            }

            return extractedFilesPath;
        }

        /// <summary>
        /// Acts only when the managed service is Running. It records that state, stops the service,
        /// pauses two seconds, then starts it and waits for it to report Running.
        /// </summary>
        private void RestartDxService()
        {
            using (ServiceController ctl = new ServiceController(m_dxServiceName))
            {
                if (ctl.Status == ServiceControllerStatus.Running)
                {
                    m_serviceStatus = ctl.Status;

                    ctl.Stop();
                    ctl.WaitForStatus(ServiceControllerStatus.Stopped);

                    Thread.Sleep(2000);
                    ctl.Start();
                    ctl.WaitForStatus(ServiceControllerStatus.Running);
                }
            }
        }

        /// <summary>
        /// Starts the service only if ShutDownServiceForUpdate or RestartDxService saw it running.
        /// A service that was already stopped before the update stays stopped.
        /// </summary>
        private void StartTheServiceAferUpdate()
        {
            if (m_serviceStatus == ServiceControllerStatus.Running)
            {
                using (ServiceController ctl = new ServiceController(m_dxServiceName))
                {
                    ctl.Start();
                    ctl.WaitForStatus(ServiceControllerStatus.Running);
                }
            }
        }

        /// <summary>
        /// Waits before stopping while the upload-queue count is unknown (the read failed) or above
        /// zero. After that single wait the count is forced to zero, so the stop goes ahead on the
        /// same pass. On the file-based branch the count is taken as zero and there is no wait. The
        /// service is stopped only if it is Running, and m_serviceStatus records that.
        /// </summary>
        private void ShutDownServiceForUpdate(SettingDB db, bool p_bHasSqliteError = false)
        {
            bool bTryToShutDown = true;
            while (bTryToShutDown)
            {
                long? lPendingRequests = null;
                try
                {
                    if (!p_bHasSqliteError)
                    {
                        lPendingRequests = db.GetPendingRequests();
                    }
                    else
                    {
                        lPendingRequests = 0;
                    }
                }
                catch (Exception ex)
                {
                    DXLogger.Exception(ex, "");
                }

                if (lPendingRequests == null || lPendingRequests > 0)
                {
                    Thread.Sleep(5 * Elleza.IXRORIO.Service.DXCommon.Constants.MILLISECONDS_IN_ONE_MINUTE); //5 minutes
                    lPendingRequests = 0;
                }

                if (lPendingRequests != null && lPendingRequests == 0)
                {
                    bTryToShutDown = false;

                    using (ServiceController ctl = new ServiceController(m_dxServiceName))
                    {
                        if (ctl.Status == ServiceControllerStatus.Running)
                        {
                            m_serviceStatus = ctl.Status;

                            ctl.Stop();
                            ctl.WaitForStatus(ServiceControllerStatus.Stopped);

                            Thread.Sleep(2000);
                        }
                    }
                }
                else
                {
                    Thread.Sleep(30000); //30 seconds
                }
            }
        }

        /// <summary>
        /// Copies files recursively, overwriting same-named files in the target, and skips
        /// subfolders listed in m_directoriesList at any depth. Returns at once when source and
        /// target are the same path ignoring case.
        /// </summary>
        public void BackupAllFiles(DirectoryInfo source, DirectoryInfo target)
        {
            if (source.FullName.ToLower() == target.FullName.ToLower())
            {
                return;
            }

            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into it's new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true); // This will keep the original version of the file.
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                if (!this.m_directoriesList.Contains(diSourceSubDir.Name))
                {
                    DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                    BackupAllFiles(diSourceSubDir, nextTargetSubDir);
                }
            }
        }

        /// <summary>
        /// Copies the extracted tree over the installed one, creating any missing folders and
        /// overwriting files; files found only in the target are kept. A false result from a
        /// subfolder stops the copy of the remaining sibling folders.
        /// </summary>
        public bool ReplaceAllFiles(DirectoryInfo source, DirectoryInfo target)
        {
            try
            {


                if (source.FullName.ToLower() == target.FullName.ToLower())
                {
                    return true;
                }

                if (!Directory.Exists(target.FullName))
                {
                    Directory.CreateDirectory(target.FullName);
                }

                // Copy each file into it's new directory.
                foreach (FileInfo fi in source.GetFiles())
                {
                    fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
                }

                // Copy each subdirectory using recursion.
                foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
                {
                    DirectoryInfo nextTargetSubDir =
                        target.CreateSubdirectory(diSourceSubDir.Name);
                    if (!ReplaceAllFiles(diSourceSubDir, nextTargetSubDir))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");

                // On an exception it waits 20 seconds and copies the same source and target again.
                // Because g_counter is static, all levels together get five retries. Starting from
                // 0, a locked file can cost five waits, 100 seconds in total, before false is
                // returned.
                if (g_counter < 5)
                {
                    g_counter++;
                    Thread.Sleep(20000);
                    return this.ReplaceAllFiles(source, target);
                }

                return false;
            }
        }

        /// <summary>
        /// Scans installed services whose name contains a fixed substring and reads each one's
        /// executable folder from the registry. The first service whose folder holds the database
        /// file sets the connection string, the service name to control and its install folder with
        /// a trailing backslash. With no match, the connection string comes from the app config,
        /// and the name and folder stay null.
        /// </summary>
        private void FindConnectionString()
        {

            foreach (ServiceController sc in ServiceController.GetServices())
            {
                try
                {
                    if (sc.ServiceName.Contains("Elleza"))
                    {
                        // Quotes are stripped from ImagePath before its folder is taken, so
                        // "C:\S\svc.exe" gives C:\S followed by the database file name.
                        string sSQLitePath = Path.GetDirectoryName(this.GetImagePath(sc.ServiceName).Replace("\"", "")) + "\\DXServiceDB.db";
                        if (File.Exists(sSQLitePath))
                        {
                            DXLogger.Debug("DXService SQLite File Path: " + sSQLitePath, "");
                            m_connectionString = "data source=" + sSQLitePath;
                            m_dxServiceName = sc.ServiceName;
                            m_dxServicePath = sSQLitePath.Replace("DXServiceDB.db", "");
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    DXLogger.Exception(ex, "");
                }
            }

            if (string.IsNullOrEmpty(m_connectionString))
            {
                m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
            }

        }

        /// <summary>
        /// Reads the ImagePath value from the service's key under HKLM and expands environment
        /// variables in it. Returns an empty string when the key is missing.
        /// </summary>
        private string GetImagePath(string ServiceName)
        {
            string ret = "";
            string path = "SYSTEM\\CurrentControlSet\\Services\\" + ServiceName;
            Microsoft.Win32.RegistryKey sc_key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path);
            if (sc_key != null)
            {
                ret = sc_key.GetValue("ImagePath").ToString();
                sc_key.Close();
            }

            return Environment.ExpandEnvironmentVariables(ret);
        }

        public void OnStop()
        {
            try
            {
                // If OnStart failed before creating the timer, this call throws and the exception
                // is only logged.
                m_timerThread.Dispose();
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
        }
    }
}
