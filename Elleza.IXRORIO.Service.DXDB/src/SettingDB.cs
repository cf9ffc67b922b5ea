/*
 * Reads and writes named text settings in the AppSetting table of the SQLite store and keeps a
 * cached copy of all rows in m_settingsList. GetSettingByKey serves lookups from that cache and
 * gives back a blank AppSetting for unknown keys. GetSettingValue converts the stored text to the
 * requested type. Each UpdateSetting call inserts a row when its id is 0 and otherwise updates by
 * name, then reloads the cache. SyncSettings copies a fixed set of keys from an incoming list into
 * the store through those calls. A lazily created shared instance is exposed through Current.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Dapper;
using Devart.Data.SQLite;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXDB
{
    public class SettingDB : ISettingDB
    {
        /// <summary>
        /// Setting names used as AppSetting keys. SyncSettings copies only
        /// DxMutuallyExclusiveCycleStatus, WorkOrderAdvanceStart, the two ODI names and the DCI
        /// names.
        /// </summary>
        public const string LicenseUpdate = "LicenseUpdate";
        public const string AccountLicense = "AccountLicense";
        public const string DXServiceID = "DXServiceID";
        public const string DxServiceLatestDownloadedVersion = "DxService.Latest.DownloadedVersion";
        public const string DxServiceLatestDownloadedPath = "DxService.Latest.DownloadedPath";
        public const string DxServiceLatestDownloadedAndAvailable = "DxService.Latest.DownloadedAndAvailable";
        public const string ConnectionString = "ConnectionString";
        public const string AccountID = "AccountID";
        public const string TranslationVersion = "TranslationVersion";
        public const string TranslationName = "TranslationName";
        public const string DXServiceRestart = "DxService.DXServiceRestart";
        public const string DXUpdateServiceRestart = "DxService.UpdateServiceRestart";
        public const string DxMutuallyExclusiveCycleStatus = "DxMutuallyExclusiveCycleStatus";
        public const string WorkOrderAdvanceStart = "WorkOrderAdvanceStart";
        public const string DisplayAs = "DisplayAs";

        public const string ODIModifyTimeStampReplaceData = "ODIModifyTimeStampReplaceData";
        public const string ODIUseMultipleDXServicesData = "ODIUseMultipleDXServicesData";


        public const string EnableDCIDataStorage = "EnableDCIDataStorage";
        public const string DCIUploadPace = "DCIUploadPace";
        public const string DCIDataStorageMaxRetries = "DCIDataStorageMaxRetries";
        public const string DCIDataStorageBatchRecordsCount = "DCIDataStorageBatchRecordsCount";
        public const string DCIDataCollectionPollingCNCProgram = "DCIDataCollectionPollingCNCProgram";
        public const string DCIDataCollectionPollingToolOffsets = "DCIDataCollectionPollingToolOffsets";
        public const string DCIDataCollectionPollingWorkOffsets = "DCIDataCollectionPollingWorkOffsets";

        private static SettingDB m_current = null;
        private readonly string m_connectionString;

        /// <summary>
        /// The first read builds an instance with the default constructor, which loads every
        /// setting. Assigning null makes the next read build a new instance and reload from the
        /// database.
        /// </summary>
        public static SettingDB Current
        {
            get
            {
                if (m_current == null)
                {
                    m_current = new SettingDB();
                }

                return m_current;
            }
            set
            {
                if (m_current == value)
                {
                    return;
                }

                m_current = value;
            }
        }
        /// <summary>
        /// Cache of every AppSetting row. It is replaced, not edited, after each write through
        /// UpdateSetting.
        /// </summary>
        List<AppSetting> m_settingsList = new List<AppSetting>();

        /// <summary>
        /// Constructor
        /// </summary>
        public SettingDB()
        {
            m_connectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
            // The default constructor hits the database at once to fill the cache.
            m_settingsList = GetAllSettings();
        }

        /// <summary>
        /// Constructor with connection string.
        /// </summary>
        /// <param name="connectionString">The connection string to database.</param>
        public SettingDB(string connectionString)
        {
            // This constructor leaves the cache empty. GetSettingByKey then loads it on first use.
            this.m_connectionString = connectionString;
        }

        /// <summary>
        /// Open a connection to the database
        /// </summary>
        /// <returns>SQLiteConnection</returns>
        private SQLiteConnection GetOpenConnection()
        {
            // Runs CreateMissingTables on every open, before the connection exists. Unlike
            // SecurityDB, the open is tried once with no retry.
            DXDBSchema.CreateMissingTables(m_connectionString);
            SQLiteConnection oCon = new SQLiteConnection(m_connectionString);
            // Prints the running executable's path to the console on every connection.
            Console.WriteLine(Process.GetCurrentProcess().MainModule.FileName);
           
            oCon.Open();
            return oCon;
        }

        /// <summary>
        /// Retrieve a list of all the application settings in the database.
        /// </summary>
        /// <returns>List of AppSetting</returns>
        public List<AppSetting> GetAllSettings()
        {
            using (var conn = GetOpenConnection())
            {
                // Dapper maps each column to an AppSetting property by name.
                List<AppSetting> lstSetting = conn.Query<AppSetting>("SELECT * FROM [AppSetting]").ToList();
                var sTest = lstSetting.ToXml();


                return lstSetting;
            }
        }

        /// <summary>
        /// Retrieves a specific setting by key, if the key does not exist then it will return the default value.
        /// </summary>
        /// <typeparam name="T">The type of the value to be returned.</typeparam>
        /// <param name="key">The string the identifies the setting/value.</param>
        /// <param name="defaultValue">The value to be returned in case the requested key is not found.</param>
        /// <returns>The value as a nullable object.</returns>
        public T GetSettingValue<T>(string key, T defaultValue = default)
        {
            if (string.IsNullOrEmpty(key))
            {
                return defaultValue;
            }
            // Matching is exact and case-sensitive. An unknown key yields a new AppSetting whose
            // value is empty, so the default is returned.
            AppSetting oSetting = GetSettingByKey(key);

            if (string.IsNullOrEmpty(oSetting.appSettingValue))
            {
                return defaultValue;
            }
            // Parsing uses the invariant culture. For example, "2.5" requested as double gives 2.5
            // on any machine culture. Text that cannot convert throws from Convert.ChangeType, and
            // this method does not catch it.
            return (T)Convert.ChangeType(oSetting.appSettingValue, typeof(T), CultureInfo.InvariantCulture);      
        }

        /// <summary>
        /// Update a setting in the database. 
        /// </summary>
        /// <param name="key">The setting identifier.</param>
        /// <param name="value">The value for the setting..</param>
        /// <returns>true if the update was successful else false.</returns>
        public bool UpdateSetting(string key, object value)
        {
            // A null key or value returns false with no database call.
            if (key == null || value == null)
            {
                return false;
            }

            AppSetting oSetting = GetSettingByKey(key);
            // When the key is cached, the cached object itself is given back, so this assignment
            // changes the cache before the write is tried. For example, true is stored as "True".
            oSetting.appSettingValue = value.ToString();
            return UpdateSetting(oSetting);
        }

        /// <summary>
        /// Update or insert a AppSetting
        /// </summary>
        /// <param name="instance">The instance of AppSetting to be updated.</param>
        /// <returns>true if the update was successful else false.</returns>
        public bool UpdateSetting(AppSetting instance)
        {
            try
            {
                using (var conn = GetOpenConnection())
                {
                    // An id of 0 marks a setting that is not in the cache, such as the blank
                    // object GetSettingByKey makes, so it is inserted.
                    if (instance.appSettingId == 0)
                    {
                        string sSql = "insert into AppSetting (AppSetting, AppSettingValue) values (@appSetting, @appSettingValue)";
                        conn.Execute(sSql, new { @appSetting = instance.appSetting, @appSettingValue = instance.appSettingValue });
                        // The cache is reloaded after an insert so the new row, with its database
                        // id, is found by later lookups. This opens a second connection while the
                        // first is still open.
                        m_settingsList = GetAllSettings();
                        return true;

                    }
                    // The update matches by setting name, not by appSettingId.
                    const string sQueryStr = "UPDATE [AppSetting] SET [AppSettingValue] = @appSettingValue WHERE AppSetting = @appSetting";
                    conn.Execute(sQueryStr, new { @appSetting = instance.appSetting, @appSettingValue = instance.appSettingValue });
                    m_settingsList = GetAllSettings();
                    return true;
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and reported as false, including a null instance, which
                // raises NullReferenceException at the id check.
                DXLogger.Exception(e, "");
                return false;
            }
        }

        /// <summary>
        /// Get the AppSetting object by key.
        /// </summary>
        /// <param name="key">Key identifing the AppSetting object to be retrieved.</param>
        /// <returns>AppSetting</returns>
        public AppSetting GetSettingByKey(string key)
        {
            // An empty cache is reloaded on each lookup, so with an empty table every call queries
            // the database.
            if (m_settingsList.Count == 0)
            {
                m_settingsList = GetAllSettings();
            }

            AppSetting oAppSetting = m_settingsList.Find(t => t.appSetting == key);
            if (oAppSetting == null)
            {
                oAppSetting = new AppSetting();
                oAppSetting.appSetting = key;
            }

            return oAppSetting;
        }

        public void SyncSettings(List<AppSetting> settings)
        {
            bool result = true;
            // Incoming names are trimmed and compared without regard to case. A null appSetting in
            // the incoming list throws at Trim, and a null list throws at Find.
            AppSetting oSetting = settings.Find(t => t.appSetting.Trim().Equals(DxMutuallyExclusiveCycleStatus, StringComparison.InvariantCultureIgnoreCase));
            if (oSetting != null)
            {
                result = true;
                // The existing value is read through Current, which can be another instance than
                // this one. An id above 0 means the row exists in that instance's cache.
                if (SettingDB.Current.GetSettingByKey(DxMutuallyExclusiveCycleStatus).appSettingId > 0)
                {
                    // Values are compared case-insensitively. For example, a stored "On" and an
                    // incoming "on" need no write. A missing row always leads to a write.
                    result = result = !SettingDB.Current.GetSettingByKey(DxMutuallyExclusiveCycleStatus).appSettingValue.ToLowerInvariant().Equals(oSetting.appSettingValue.ToLowerInvariant());
                }
                if (result)
                {
                    UpdateSetting(DxMutuallyExclusiveCycleStatus, oSetting.appSettingValue);
                    // Drops the shared instance so the next Current read reloads the settings from
                    // the database.
                    Current = null;
                }
            }            
            oSetting = settings.Find(t => t.appSetting.Trim().Equals(WorkOrderAdvanceStart, StringComparison.InvariantCultureIgnoreCase));
            if (oSetting != null)
            {
                // Each remaining key is written whenever it is present, even when the value has
                // not changed. A null incoming value makes UpdateSetting return false without
                // writing.
                UpdateSetting(WorkOrderAdvanceStart, oSetting.appSettingValue);
            }
            oSetting = settings.Find(t => t.appSetting.Trim().Equals(ODIModifyTimeStampReplaceData, StringComparison.InvariantCultureIgnoreCase));
            if (oSetting != null)
            {
                UpdateSetting(ODIModifyTimeStampReplaceData, oSetting.appSettingValue);
            }

            oSetting = settings.Find(t => t.appSetting.Trim().Equals(ODIUseMultipleDXServicesData, StringComparison.InvariantCultureIgnoreCase));
            if (oSetting != null)
            {
                UpdateSetting(ODIUseMultipleDXServicesData, oSetting.appSettingValue);
            }

            oSetting = settings.Find(t => t.appSetting.Trim().Equals(EnableDCIDataStorage, StringComparison.InvariantCultureIgnoreCase));
            if (oSetting != null)
            {
                UpdateSetting(EnableDCIDataStorage, oSetting.appSettingValue);
            }
            oSetting = settings.Find(t => t.appSetting.Trim().Equals(DCIUploadPace, StringComparison.InvariantCultureIgnoreCase));
            if (oSetting != null)
            {
                UpdateSetting(DCIUploadPace, oSetting.appSettingValue);
            }
            oSetting = settings.Find(t => t.appSetting.Trim().Equals(DCIDataStorageMaxRetries, StringComparison.InvariantCultureIgnoreCase));
            if (oSetting != null)
            {
                UpdateSetting(DCIDataStorageMaxRetries, oSetting.appSettingValue);
            }
            oSetting = settings.Find(t => t.appSetting.Trim().Equals(DCIDataStorageBatchRecordsCount, StringComparison.InvariantCultureIgnoreCase));
            if (oSetting != null)
            {
                UpdateSetting(DCIDataStorageBatchRecordsCount, oSetting.appSettingValue);
            }
            oSetting = settings.Find(t => t.appSetting.Trim().Equals(DCIDataCollectionPollingCNCProgram, StringComparison.InvariantCultureIgnoreCase));
            if (oSetting != null)
            {
                UpdateSetting(DCIDataCollectionPollingCNCProgram, oSetting.appSettingValue);
            }
            oSetting = settings.Find(t => t.appSetting.Trim().Equals(DCIDataCollectionPollingToolOffsets, StringComparison.InvariantCultureIgnoreCase));
            if (oSetting != null)
            {
                UpdateSetting(DCIDataCollectionPollingToolOffsets, oSetting.appSettingValue);
            }
            oSetting = settings.Find(t => t.appSetting.Trim().Equals(DCIDataCollectionPollingWorkOffsets, StringComparison.InvariantCultureIgnoreCase));
            if (oSetting != null)
            {
                UpdateSetting(DCIDataCollectionPollingWorkOffsets, oSetting.appSettingValue);
            }
        }

    }
}
