/*
 * Collects diagnostic material on request and queues it for upload.
 * CheckForUploadServiceLogsRequest is the entry point for log requests. GetRequestedUploads turns
 * the server-side service flag and per-equipment log settings into a list of name/id pairs.
 * CreateZipFile packs the matching log folders, the update service logs, the database file and a
 * CSV export of the in-memory cache into one zip, which FileUploadDB.ProcessSingleFile then
 * queues. UploadMTCFiles follows a separate path: it pulls MTConnect responses from each enabled
 * equipment host, zips them and queues the zip the same way. A static flag spans all instances and
 * prevents a second log zip from starting while one is being built.
 */
using Ionic.Zip;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using PPHDowntimeSum = Elleza.IXRORIO.Service.DXDB.Entities.PPHDowntimeSum;

namespace Elleza.IXRORIO.Service.DXService
{
    public class RequestLogsService : IRequestLogsService
    {
        // Do not rename this directory,
        // names used in Silent Installer Process
        private static readonly string UPLOADDIR = @"UploadedLogs";
        /// <summary>
        /// Static, so it is shared by every instance. It is set before the zip is built and cleared
        /// on both outcomes of the zip step. While it is set, a new request is answered without
        /// building a zip.
        /// </summary>
        private static bool IsRequestInProcess = false;


        /// <summary>
        /// Injected collaborators. m_oRequestLogsHelper provides the upload type and the attempt
        /// limit used to count pending uploads, and it is the helper handed to ProcessSingleFile.
        /// </summary>
        private readonly ISettingDB m_oSettingDB;
        private readonly IFileUploadDB m_oFileUploadDB;
        private readonly IFileUploadHelper m_oRequestLogsHelper;
        private readonly EquipmentDB m_oEquipmentDB;


        /// <summary>
        /// The parameterless constructor wires the concrete database and helper classes; the other
        /// constructor lets callers supply their own.
        /// </summary>
        public RequestLogsService()
            : this(new SettingDB() as ISettingDB, new FileUploadDB() as IFileUploadDB, new RequestLogsHelper(), new EquipmentDB())
        { }
        public RequestLogsService(ISettingDB p_SettingDB, IFileUploadDB p_FileUploadDB, RequestLogsHelper p_RequestLogsHelper, EquipmentDB p_EquipmentDB)
        {
            m_oSettingDB = p_SettingDB;
            m_oFileUploadDB = p_FileUploadDB;
            m_oRequestLogsHelper = p_RequestLogsHelper;
            m_oEquipmentDB = p_EquipmentDB;
        }


        //
        // Private Methods
        // 
        private List<KeyValuePair<string, string>> GetRequestedUploads()
        {
            // Builds the list of requested log sources. The key is "DxService" for the service
            // itself, or the equipment name for an equipment. The value is the service id or the
            // equipment id as text. The service entry, when present, is always added first, and
            // CheckForUploadServiceLogsRequest relies on that ordering.
            List<KeyValuePair<string, string>> oRequestedUploads = new List<KeyValuePair<string, string>>();

            //Check dx service level logs setting
            bool blnRequestLogs = RESTClient.RestClient.Current.CheckRequestLogs(
                m_oSettingDB.GetSettingValue<string>("DXServiceID"));

            // The server decides whether service-level logs are wanted. It is asked with the
            // DXServiceID stored in settings.
            if (blnRequestLogs)
            {
                oRequestedUploads.Add(new KeyValuePair<string, string>(
                    "DxService", m_oSettingDB.GetSettingValue<string>("DXServiceID")));
            }

            //Check all equipment has equipment level logs setting
            foreach (DxServiceLogSetting item in m_oEquipmentDB
                .GetAllDxServiceLogSettings().Where(x => x.requestLogs == 1))
            {
                // Only settings with requestLogs == 1 get here. The equipment name is looked up by
                // id because it names both the log folder on disk and the folder inside the zip.
                oRequestedUploads.Add(new KeyValuePair<string, string>(
                    m_oEquipmentDB.GetAllEquipment().Where(x => x.equipmentID == item.equipmentId)
                    .Select(x => x.equipmentName).FirstOrDefault(), item.equipmentId.ToString()));
            }
            return oRequestedUploads;
        }

        //
        // Public Methods
        // 
        public void CheckForUploadServiceLogsRequest()
        {
            // Every failure is logged and swallowed, so a periodic caller keeps polling. If an
            // exception escapes after IsRequestInProcess was set, the flag is not cleared by this
            // method.
            try
            {
                // Check that  we know who we are. This check saves a lot of code
                if (!string.IsNullOrEmpty(m_oSettingDB.GetSettingValue<string>("DXServiceID")))
                {
                    // The service id was checked just above, so the server call inside
                    // GetRequestedUploads always receives a non-empty id.
                    List<KeyValuePair<string, string>> oRequestedUploads = GetRequestedUploads();

                    // Work starts only when something was requested and no upload of this helper's
                    // type is still pending below its MaxAttempts limit. Otherwise the method does
                    // nothing, and the requests stay in place for the next check.
                    if (oRequestedUploads.Count() > 0 && m_oFileUploadDB.GetAllPendingUploads(
                        m_oRequestLogsHelper.FileUploadType, m_oRequestLogsHelper.MaxAttempts).Count == 0)
                    {
                        // Splits the requests into the service id, which is null when service logs
                        // were not requested, and the equipment ids. These are the values reported
                        // back to the server when no zip is produced.
                        string sServiceId = oRequestedUploads
                            .Where(x => x.Key == "DxService")
                            .Select(x => x.Value).FirstOrDefault();

                        List<string> sEquipmentIds = oRequestedUploads
                            .Where(x => x.Key != "DxService")
                            .Select(x => x.Value).ToList();

                        // In this branch the zip is built and queued. In the else branch the
                        // server is answered without building one.
                        if (!IsRequestInProcess)
                        {
                            IsRequestInProcess = true;
                            string sFileName = string.Empty;
                            // The first entry is "DxService" only when service logs were
                            // requested, because GetRequestedUploads adds it first. For example,
                            // an equipment-only request yields
                            // "DXLogs_<account>_<machine>_Equipment_<timestamp>.zip". With service
                            // logs included, the "Equipment" part is left out.
                            if (oRequestedUploads[0].Key == "DxService")
                            {
                                sFileName = string.Format("DXLogs_{0}_{1}_{2}.zip",
                                    UserConfiguration.Current.AccountNumber, Environment.MachineName, timestamp());
                            }
                            else
                            {
                                sFileName = string.Format("DXLogs_{0}_{1}_{2}_{3}.zip",
                                    UserConfiguration.Current.AccountNumber, Environment.MachineName, "Equipment", timestamp());
                            }
                            // Only the file name is passed on to ProcessSingleFile. The zip must
                            // therefore be saved under the same name in the upload folder, which
                            // CreateZipFile does.
                            var zipFileLocation = CreateZipFile(sFileName, oRequestedUploads);
                            if (!string.IsNullOrEmpty(zipFileLocation))
                            {
                                m_oFileUploadDB.ProcessSingleFile(m_oRequestLogsHelper, sFileName);
                                IsRequestInProcess = false;
                            }
                            else
                            {
                                // An empty location means CreateZipFile caught an exception. The
                                // server is then called with the service id and the equipment ids
                                // that were part of this request.
                                DXLogger.Debug("RequestLogsService.CheckForUploadServiceLogsRequest - Unable to Create Zip File, The Upload Request Logs Process has been abandoned.");
                                if(!string.IsNullOrEmpty(sServiceId))
                                {
                                    RESTClient.RestClient.Current.UpdateRequestLogs(sServiceId);
                                }
                                if (sEquipmentIds != null && sEquipmentIds.Count() > 0)
                                {
                                    RESTClient.RestClient.Current.UpdateEquipmentRequestLogs(sEquipmentIds);
                                }
                                IsRequestInProcess = false;
                            }
                        }
                        else
                        {
                            // Reached only when IsRequestInProcess was already set. The same two
                            // server calls are made for the service id and the equipment ids.
                            DXLogger.Debug("RequestLogsService.CheckForUploadServiceLogsRequest - pending upload count != 0.");
                            if (!string.IsNullOrEmpty(sServiceId))
                            {
                                RESTClient.RestClient.Current.UpdateRequestLogs(sServiceId);
                            }
                            if (sEquipmentIds != null && sEquipmentIds.Count() > 0)
                            {
                                RESTClient.RestClient.Current.UpdateEquipmentRequestLogs(sEquipmentIds);
                            }
                            IsRequestInProcess = false;
                        }
                    }
                }
                else
                {
                    // Main server currently unavailable (or error with configuration), 
                    // app will recheck on next polling interval.
                    DXLogger.Debug("RequestLogsService.CheckForUploadServiceLogsRequest - Service ID Not Found, Skipping the Upload Request Logs Check Process for Now.");

                }
            }
            catch (Exception e)
            {
                // Logging here covers server calls, database reads and the queueing step.
                DXLogger.Exception(e);
            }
        }

        private string CreateZipFile(string p_sFileName, List<KeyValuePair<string, string>> p_oRequests)
        {
            // Returns the full path of the saved zip, or an empty string after any exception. The
            // caller treats an empty string as failure.
            try
            {
                //
                // Create upload directory
                // 
                string sUploadDirectory = Path.Combine(FileUtil.EntryAssemblyDirectory, UPLOADDIR);
                FileUtil.CreateIfMissing(sUploadDirectory);
                string fileLocation = Path.Combine(sUploadDirectory, p_sFileName);
                // "{0}" is filled per request. The key "Common" is used for the service, and the
                // equipment name is used otherwise. For example, the key "Press 1" reads
                // Logs\Press 1 under the entry assembly directory.
                string sPathToLogsBase = Path.Combine(FileUtil.EntryAssemblyDirectory, @"Logs\{0}");

                //service paths in DX update service
                string sPathToUpdateServiceLogs = Path.Combine(FileUtil.EntryAssemblyDirectory,
                    @"..\Elleza DataXchange IXRORIO Update Service\logs");
                // The update service logs are read from a sibling folder one level above the entry
                // assembly directory. The database file is read from the entry assembly directory
                // itself.
                string sPathToUpdateServiceDatabase = Path.Combine(FileUtil.EntryAssemblyDirectory,
                    @"DXServiceDB.db");

                //Paths inside the zip file
                string sLogpathFormat = @"Elleza DataXchange IXRORIO Service Logs\{0}";
                // Folder names inside the archive, so service logs, update service logs, the
                // database and the cached CSVs land in separate top-level folders.
                string sUpdateServiceLogPath = @"Elleza DataXchange IXRORIO Update Service Logs";
                string sDatabasePath = @"Database";
                string sCachedDatabasePath = @"Database\CachedData";

                // The using block disposes the archive object once it has been saved.
                using (ZipFile zip = new ZipFile())
                {
                    string sCachedCSVFilesPath = string.Empty;
                    foreach (var oRow in p_oRequests)
                    {
                        if (oRow.Key == "DxService")
                        {
                            // The service row brings in the common service logs, the update
                            // service logs and the database file.
                            zip.AddDirectory(string.Format(sPathToLogsBase, "Common"), string.Format(sLogpathFormat, "Common"));
                            zip.AddDirectory(sPathToUpdateServiceLogs, sUpdateServiceLogPath);
                            // The database file is placed under the "Database" folder in the
                            // archive.
                            zip.AddFile(sPathToUpdateServiceDatabase, sDatabasePath);

                            try
                            {
                                // The CachedData folder is deleted and recreated first, so CSVs
                                // left from an earlier run cannot end up in this zip.
                                sCachedCSVFilesPath = Path.Combine(FileUtil.EntryAssemblyDirectory, "CachedData");
                                FileUtil.DeleteIfExists(sCachedCSVFilesPath, true);
                                FileUtil.CreateIfMissing(sCachedCSVFilesPath);
                                writeCacheToCSV(sCachedCSVFilesPath);
                                zip.AddDirectory(sCachedCSVFilesPath, sCachedDatabasePath);
                            }
                            catch (Exception e)
                            {
                                // A failed cache export is logged only. The zip is still saved,
                                // with whatever was added before the failure.
                                DXLogger.Exception(e);
                            }
                        }
                        else
                        {
                            // Equipment rows add only that equipment's log folder, mapped to the
                            // matching folder name in the archive.
                            zip.AddDirectory(string.Format(sPathToLogsBase, oRow.Key),
                                            string.Format(sLogpathFormat, oRow.Key));
                        }
                    }

                    // sCachedCSVFilesPath is non-empty only if a "DxService" row was processed.
                    // The temporary CSV folder is removed only after the archive has been written
                    // from it.
                    zip.Save(fileLocation);
                    if (!string.IsNullOrEmpty(sCachedCSVFilesPath))
                    {
                        FileUtil.DeleteIfExists(sCachedCSVFilesPath, true);
                    }
                }

                // This is the path in UPLOADDIR built above.
                return fileLocation;
            }
            catch (Exception e)
            {
                DXLogger.Exception(e);
                // The empty string is the failure signal checked by
                // CheckForUploadServiceLogsRequest.
                return string.Empty;
            }

        }

        /// <summary>
        /// Collects MTC current, assets, and probe data from each equipment which has the upload enabled and has a non-blank
        /// MTC host address. Data is stored in files by equipment in UploadedLogs, zipped, and the zip file is queued
        /// for upload. The zip file is named by account number.
        /// </summary>
        public void UploadMTCFiles()
        {
            // One HTTP helper is reused for all requests to all hosts.
            CHttpUtil http = new CHttpUtil();
            string sFilepath;
            string sUploadDirectory = Path.Combine(FileUtil.EntryAssemblyDirectory, UPLOADDIR);
            FileUtil.CreateIfMissing(sUploadDirectory);
            // Only equipment with requestMTCFiles == 1 and a host that is not blank is queried.
            // This method reads through its own EquipmentDB instance rather than the injected
            // field.
            IEnumerable<DxServiceLogSetting> cDxServiceLogSettingRow =
                    new EquipmentDB().GetAllDxServiceLogSettings().Where(x => x.requestMTCFiles == 1 && !String.IsNullOrWhiteSpace(x.MTCHost));
            ICollection<string> fileNames = new Collection<string>();
            List<int> ids = new List<int> { };
            foreach (DxServiceLogSetting equpmentLogSettingRow in cDxServiceLogSettingRow)
            {
                try
                {
                    // probe
                    string sResponse = http.RESTRequest("http://" + equpmentLogSettingRow.MTCHost + "/probe", 10000);
                    // The probe response decides whether the equipment is handled at all. An empty
                    // probe skips the current and assets requests for that equipment.
                    if (sResponse.Length > 0)
                    {
                        // File names combine the equipment name, the endpoint and the timestamp.
                        // An example is "<equipmentName> MTC probe <timestamp>.txt" in the upload
                        // folder.
                        sFilepath = Path.Combine(sUploadDirectory, equpmentLogSettingRow.equipmentName + " MTC probe " + timestamp() + ".txt");
                        using (StreamWriter output = File.CreateText(sFilepath))
                        {
                            output.Write(sResponse);
                        }
                        fileNames.Add(sFilepath);
                        ids.Add(equpmentLogSettingRow.equipmentId);
                        // The server-side MTC request is cleared for this equipment as soon as its
                        // probe is saved. This happens even if the later requests fail.
                        RESTClient.RestClient.Current.ClearMTCRequest(new Collection<int> { equpmentLogSettingRow.equipmentId }, "");
                    }
                    else
                    {
                        DXLogger.Error("RequestLogsService.UploadMTCFiles: REST request for equipment " + equpmentLogSettingRow.equipmentName
                            + " failed.");
                        continue;
                    }

                    // current
                    sResponse = http.RESTRequest("http://" + equpmentLogSettingRow.MTCHost + "/current", 10000);
                    // An empty current or assets response just leaves that file out. The equipment
                    // still counts, because its probe file was already saved.
                    if (sResponse.Length > 0)
                    {
                        sFilepath = Path.Combine(sUploadDirectory, equpmentLogSettingRow.equipmentName + " MTC current " + timestamp() + ".txt");
                        using (StreamWriter output = File.CreateText(sFilepath))
                        {
                            output.Write(sResponse);
                        }
                        fileNames.Add(sFilepath);
                        ids.Add(equpmentLogSettingRow.equipmentId);
                    }

                    // assets
                    sResponse = http.RESTRequest("http://" + equpmentLogSettingRow.MTCHost + "/assets", 10000);
                    if (sResponse.Length > 0)
                    {
                        sFilepath = Path.Combine(sUploadDirectory, equpmentLogSettingRow.equipmentName + " MTC assets " + timestamp() + ".txt");
                        using (StreamWriter output = File.CreateText(sFilepath))
                        {
                            output.Write(sResponse);
                        }
                        fileNames.Add(sFilepath);
                        ids.Add(equpmentLogSettingRow.equipmentId);
                    }

                }
                catch (Exception ex)
                {
                    // An exception skips the rest of this equipment. Files already written for it
                    // stay in fileNames and are still zipped.
                    DXLogger.Error("RequestLogsService.UploadMTCFiles: REST request error for equipment " + equpmentLogSettingRow.equipmentName + ", " +
                        $"host '{equpmentLogSettingRow.MTCHost}': {ex}.");
                    continue;
                }
            }

            // Nothing is zipped or queued when no response was saved for any equipment.
            if (fileNames.Count > 0)
            {
                // The zip name is "<account> MTC files <timestamp>.zip". Only the name is passed
                // to ProcessSingleFile below.
                string sFileName = UserConfiguration.Current.AccountNumber + " MTC files " + timestamp() + ".zip";
                try
                {
                    using (ZipFile zip = new ZipFile())
                    {
                        foreach (string sName in fileNames)
                        {
                            // An empty directory in the archive puts every text file at the root
                            // of the zip.
                            zip.AddFile(sName, String.Empty);
                        }
                        zip.Save(Path.Combine(sUploadDirectory, sFileName));
                    }
                }
                catch (Exception ex)
                {
                    DXLogger.Error($"RequestLogsService.{nameof(UploadMTCFiles)}: Zip error: {ex}.");
                }
                // Queueing runs after the zip attempt whether or not saving the zip succeeded.
                new FileUploadDB().ProcessSingleFile(new RequestLogsHelper(), sFileName);
                try
                {
                    // The temporary text files are deleted only after the zip step. The loop sits
                    // inside a single try, so one failed delete leaves the remaining files in
                    // place.
                    foreach (string sName in fileNames)
                    {
                        File.Delete(sName);
                    }
                }
                catch (Exception ex)
                {
                    DXLogger.Error($"RequestLogsService.{nameof(UploadMTCFiles)}: File delete error: {ex}.");
                }
            }
        }

        /// <summary>
        /// Creates a timestamp intended for uploaded filenames. The timestamp provides a 12-hour clock reading of
        /// the current date and time, using '.' as a separator. Examples:
        /// 
        ///   2019.04.02 8.22.23 AM
        ///   2019.12.25 10.59.27 PM
        /// </summary>
        private string timestamp()
        {
            // The pattern contains no ':' or '/'. Both are invalid in Windows file names, and the
            // result is used in zip and text file names.
            return DateTime.Now.ToString("yyyy.MM.dd h.mm.ss tt");
        }


        /// <summary>
        /// Writes each DataCache list to its own CSV file in path. Every call passes 0 as the
        /// second argument to GetList. Any exception stops the remaining writes, and CreateZipFile
        /// catches it and zips without the cache export.
        /// </summary>
        private void writeCacheToCSV(string path)
        {
            //EquipmentData
            FileUtil.WriteCSV<CurrentEquipmentStatus>(DataCache.GetList<CurrentEquipmentStatus>(DataCache.CachedType.CurrentEquipmentStatusList, 0), Path.Combine(path, "CurrentEquipmentStatus.csv"));
            FileUtil.WriteCSV<Equipment>(DataCache.GetList<Equipment>(DataCache.CachedType.EquipmentList, 0), Path.Combine(path, "Equipment.csv"));
            FileUtil.WriteCSV<EquipmentStatusGroup_EquipmentStatus>(DataCache.GetList<EquipmentStatusGroup_EquipmentStatus>(DataCache.CachedType.EquipmentStatusGroupEquipmentStatusList, 0), Path.Combine(path, "EquipmentStatusGroup_EquipmentStatus.csv"));
            FileUtil.WriteCSV<EquipmentStatusGroup>(DataCache.GetList<EquipmentStatusGroup>(DataCache.CachedType.EquipmentStatusGroupList, 0), Path.Combine(path, "EquipmentStatusGroup.csv"));
            FileUtil.WriteCSV<EquipmentStatus>(DataCache.GetList<EquipmentStatus>(DataCache.CachedType.EquipmentStatusList, 0), Path.Combine(path, "EquipmentStatus.csv"));
            FileUtil.WriteCSV<EquipmentStatusType>(DataCache.GetList<EquipmentStatusType>(DataCache.CachedType.EquipmentStatusTypeList, 0), Path.Combine(path, "EquipmentStatusType.csv"));
            //Shift
            FileUtil.WriteCSV<Equipment_ShiftGroup>(DataCache.GetList<Equipment_ShiftGroup>(DataCache.CachedType.EquipmentShiftGroupList, 0), Path.Combine(path, "Equipment_ShiftGroup.csv"));
            FileUtil.WriteCSV<Shift>(DataCache.GetList<Shift>(DataCache.CachedType.ShiftList, 0), Path.Combine(path, "Shift.csv"));
            FileUtil.WriteCSV<ShiftGroup>(DataCache.GetList<ShiftGroup>(DataCache.CachedType.ShiftGroupList, 0), Path.Combine(path, "ShiftGroup.csv"));
            FileUtil.WriteCSV<ShiftHour>(DataCache.GetList<ShiftHour>(DataCache.CachedType.ShiftHourList, 0), Path.Combine(path, "ShiftHour.csv"));
            FileUtil.WriteCSV<ShiftBreak>(DataCache.GetList<ShiftBreak>(DataCache.CachedType.ShiftBreakList, 0), Path.Combine(path, "ShiftBreak.csv"));
            FileUtil.WriteCSV<ShiftBreak_ShiftHour>(DataCache.GetList<ShiftBreak_ShiftHour>(DataCache.CachedType.ShiftBreakShiftHourList, 0), Path.Combine(path, "ShiftBreak_ShiftHour.csv"));
            //Config 
            FileUtil.WriteCSV<Plant>(DataCache.GetList<Plant>(DataCache.CachedType.PlantList, 0), Path.Combine(path, "Plant.csv"));
            FileUtil.WriteCSV<MessagingTemplate>(DataCache.GetList<MessagingTemplate>(DataCache.CachedType.MessagingTemplateList, 0), Path.Combine(path, "MessageTemplate.csv"));
            FileUtil.WriteCSV<CustomVariable>(DataCache.GetList<CustomVariable>(DataCache.CachedType.CustomVariableList, 0), Path.Combine(path, "CustomVariable.csv"));
            FileUtil.WriteCSV<CustomVariableCurrent>(DataCache.GetList<CustomVariableCurrent>(DataCache.CachedType.CurrentCustomVariableList, 0), Path.Combine(path, "CustomVariableCurrent.csv"));
            FileUtil.WriteCSV<CurrentEquipmentPartCount>(DataCache.GetList<CurrentEquipmentPartCount>(DataCache.CachedType.CurrentPartCount, 0), Path.Combine(path, "CurrentEquipmentPartCount.csv"));
            FileUtil.WriteCSV<AppSectionUserData>(DataCache.GetList<AppSectionUserData>(DataCache.CachedType.AppSectionUserDataList, 0), Path.Combine(path, "AppSectionUserData.csv"));
            //Users
            FileUtil.WriteCSV<User>(DataCache.GetList<User>(DataCache.CachedType.User, 0), Path.Combine(path, "User.csv"));
            FileUtil.WriteCSV<User_Equipment>(DataCache.GetList<User_Equipment>(DataCache.CachedType.UserEquipment, 0), Path.Combine(path, "User_Equipment.csv"));
            //DataCollection
            FileUtil.WriteCSV<CurrentCustomCommand>(DataCache.GetList<CurrentCustomCommand>(DataCache.CachedType.CurrentCustomCommand, 0), Path.Combine(path, "CurrentCustomCommand.csv"));
            FileUtil.WriteCSV<PPHExcludedDowntimeIds>(DataCache.GetList<PPHExcludedDowntimeIds>(DataCache.CachedType.PPHExcludedDowntimeIds, 0), Path.Combine(path, "PPHExcludedDowntimeIds.csv"));
            FileUtil.WriteCSV<PPHDowntimeSum>(DataCache.GetList<PPHDowntimeSum>(DataCache.CachedType.PPHDowntimeSum, 0), Path.Combine(path, "PPHDowntimeSum.csv"));
            FileUtil.WriteCSV<IdealTime>(DataCache.GetList<IdealTime>(DataCache.CachedType.IdealTimeList, 0), Path.Combine(path, "IdealTime.csv"));
            FileUtil.WriteCSV<CurrentEquipmentPart>(DataCache.GetList<CurrentEquipmentPart>(DataCache.CachedType.CurrentEquipmentPartList, 0), Path.Combine(path, "CurrentEquipmentPart.csv"));
            FileUtil.WriteCSV<PartCount>(DataCache.GetList<PartCount>(DataCache.CachedType.PartCount, 0), Path.Combine(path, "PartCount.csv"));
            // IdealTimeListReduced is written to its own file, separate from IdealTime.csv.
            FileUtil.WriteCSV<IdealTime>(DataCache.GetList<IdealTime>(DataCache.CachedType.IdealTimeListReduced, 0), Path.Combine(path, "IdealTimeListReduced.csv"));
            FileUtil.WriteCSV<WorkOrder>(DataCache.GetList<WorkOrder>(DataCache.CachedType.WorkOrderList, 0), Path.Combine(path, "WorkOrder.csv"));
            FileUtil.WriteCSV<WorkOrderOperation>(DataCache.GetList<WorkOrderOperation>(DataCache.CachedType.WorkOrderOperationList, 0), Path.Combine(path, "WorkOrderOperation.csv"));
            FileUtil.WriteCSV<DxServiceLogSetting>(DataCache.GetList<DxServiceLogSetting>(DataCache.CachedType.DxServiceLogSettingList, 0), Path.Combine(path, "DxServiceLogSetting.csv"));
            // Live values
            FileUtil.WriteCSV<CurrentEquipmentConnectivity>(DataCache.GetList<CurrentEquipmentConnectivity>(DataCache.CachedType.CurrentEquipmentConnectivityList, 0), Path.Combine(path, "CurrentEquipmentConnectivity.csv"));
            FileUtil.WriteCSV<EquipmentCommand>(DataCache.GetList<EquipmentCommand>(DataCache.CachedType.EquipmentCommand, 0), Path.Combine(path, "EquipmentCommand.csv"));
            FileUtil.WriteCSV<WorkOrderIdentifier>(DataCache.GetList<WorkOrderIdentifier>(DataCache.CachedType.WorkOrderIdentifierList, 0), Path.Combine(path, "WorkOrderIdentifier.csv"));
            //Misc
            FileUtil.WriteCSV<WorkOrderIdentifier>(DataCache.GetList<WorkOrderIdentifier>(DataCache.CachedType.ScheduledDowntimeList, 0), Path.Combine(path, "ScheduledDowntime.csv"));
            FileUtil.WriteCSV<WorkOrderIdentifier>(DataCache.GetList<WorkOrderIdentifier>(DataCache.CachedType.ScheduledDowntimeEquipmentList, 0), Path.Combine(path, "ScheduledDowntimeEquipment.csv"));
            // In this group each cached list is exported with the WorkOrderIdentifier type
            // argument. The file name comes from the cache entry.
            FileUtil.WriteCSV<WorkOrderIdentifier>(DataCache.GetList<WorkOrderIdentifier>(DataCache.CachedType.ConstantList, 0), Path.Combine(path, "Constant.csv"));
            FileUtil.WriteCSV<WorkOrderIdentifier>(DataCache.GetList<WorkOrderIdentifier>(DataCache.CachedType.UnknownDowntimeCachedList, 0), Path.Combine(path, "UnknownDowntimeCached.csv"));
        }
    }
}
