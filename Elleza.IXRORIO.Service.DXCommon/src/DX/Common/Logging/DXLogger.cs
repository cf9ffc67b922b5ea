/*
 * Static entry point for logging: it lazily builds one DXLogManager with a 10,000,000-byte file
 * size, 10 backups for common logs and 5 for equipment logs, and forwards each call to it. Each
 * wrapper catches any exception and hands it to LogLibraryLogger, so logging failures do not reach
 * the caller.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Generic;

namespace Elleza.DX.Common.Logging
{
    public static class DXLogger
    {
        private static DXLogManager mLogManager;
        private static readonly object mLogManagerLock = new object();

        /// <summary>
        /// Once built, the instance is kept for the life of the process, because mLogManager is
        /// assigned nowhere else.
        /// </summary>
        public static DXLogManager LogManager
        {
            get
            {
                // Created once under a lock: simultaneous first calls would otherwise add each appender twice.
                lock (mLogManagerLock)
                {
                    if (mLogManager == null)
                    {
                        mLogManager = new DXLogManager(10000000, 10, 5);
                    }
                }

                return mLogManager;
            }
        }

        public static void RefreshEquipmentLogSettings(List<DxServiceLogSetting> pEquipmentLogSettings)
        {
            try
            {
                LogManager.RefreshEquipmentLogSettings(pEquipmentLogSettings);
            }
            catch (Exception ex)
            {
                LogLibraryLogger.Exception(ex);
            }
        }

        /// <summary>
        /// The manager ignores calls that repeat the current limits; otherwise existing equipment
        /// loggers receive pMaxRollingFiles as well.
        /// </summary>
        public static void UpdateRollingFileSettings(long pMaxFileSizeInBytes, int pMaxRollingFiles)
        {
            try
            {
                LogManager.ChangeAllRollingFileSettings(pMaxFileSizeInBytes, pMaxRollingFiles);
            }
            catch (Exception ex)
            {
                LogLibraryLogger.Exception(ex);
            }
        }

        public static void Debug(string pMessage, string pGuid = "")
        {
            try
            {
                LogManager.Debug(pMessage, pGuid);
            }
            catch (Exception ex)
            {
                LogLibraryLogger.Exception(ex);
            }
        }

        public static void Error(string pMessage, string pGuid = "")
        {
            try
            {
                LogManager.Error(pMessage, pGuid);
            }
            catch (Exception ex)
            {
                LogLibraryLogger.Exception(ex);
            }
        }

        public static void Exception(Exception pException, string pGuid = "")
        {
            try
            {
                LogManager.Exception(pException, pGuid);
            }
            catch (Exception ex)
            {
                LogLibraryLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Passes null as the exception message, which the manager treats like an empty one, so the
        /// alert repeats pMessage.
        /// </summary>
        public static void Equipment(string pMessage, string pEquipmentName, LogHelper.EquipmentAppenderType pType, string pGuid = "", string pPrefix = "")
        {
            try
            {
                LogManager.Equipment(pMessage, pEquipmentName, pType, pGuid, null, pPrefix);
            }
            catch (Exception ex)
            {
                LogLibraryLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Nothing is written or published when no settings entry has this id.
        /// </summary>
        public static void Equipment(string pMessage, int pEquipmentId, LogHelper.EquipmentAppenderType pType, string pGuid = "", string pPrefix = "")
        {
            try
            {
                LogManager.Equipment(pMessage, pEquipmentId, pType, pGuid, pPrefix);
            }
            catch (Exception ex)
            {
                LogLibraryLogger.Exception(ex);
            }
        }

        public static void Equipment(Exception pException, string pEquipmentName, LogHelper.EquipmentAppenderType pType, string pGuid = "", string pPrefix = "")
        {
            try
            {
                LogManager.Equipment(pException, pEquipmentName, pType, pGuid, pPrefix);
            }
            catch (Exception ex)
            {
                LogLibraryLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Logs to the Error log of the equipment whose id the text holds; text that is no id goes
        /// to the common log.
        /// </summary>
        public static void Equipment(Exception pException, string pEquipmentId)
        {
            int nEquipmentId;
            // int.TryParse accepts surrounding whitespace and a sign, so " 42" goes to equipment
            // 42 and "abc" goes to the common error log; an id with no settings entry writes
            // nothing.
            if (int.TryParse(pEquipmentId, out nEquipmentId))
                Equipment(pException, nEquipmentId, LogHelper.EquipmentAppenderType.Error);
            else
                Exception(pException);
        }

        /// <summary>
        /// The file gets the fully formatted exception while the alert gets only its message, once
        /// the id resolves to an equipment name.
        /// </summary>
        public static void Equipment(Exception pException, int pEquipmentId, LogHelper.EquipmentAppenderType pType, string pGuid = "", string pPrefix = "")
        {
            try
            {
                LogManager.Equipment(pException, pEquipmentId, pType, pGuid, pPrefix);
            }
            catch (Exception ex)
            {
                LogLibraryLogger.Exception(ex);
            }
        }
    }
}
