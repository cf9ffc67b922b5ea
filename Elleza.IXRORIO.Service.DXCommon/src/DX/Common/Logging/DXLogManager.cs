/*
 * Routes log messages to log4net rolling files and posts them as alerts. Common messages go to one
 * shared logger made in the constructor. Equipment messages go to per-equipment, per-type loggers
 * that GetEquipmentLoggerName creates on first use and caches in mLoggers, gated by
 * mEquipmentLogSettings, which RefreshEquipmentLogSettings replaces wholesale. Every Equipment
 * overload ends in the string/name overload, which writes the file entry first and then publishes
 * an alert through AlertsPublisher unless the type is DCI. ChangeAllRollingFileSettings pushes new
 * size and backup limits onto the common logger and every cached equipment logger.
 */
using log4net;
using Elleza.DX.Common;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Elleza.DX.Common.Logging.LogHelper;

namespace Elleza.DX.Common.Logging
{
    public class DXLogManager
    {
        readonly ILog mCommonLogger;
        /// <summary>
        /// Keyed by the name from LogHelper.GetEquipmentLogName, e.g. equipment "Press" with type
        /// Polling gives "PressPollingLogger"; it holds only equipment loggers, never the common
        /// one.
        /// </summary>
        readonly ConcurrentDictionary<string, ILog> mLoggers;
        public ConcurrentDictionary<string, ILog> Loggers { get { return mLoggers; } } 
        /// <summary>
        /// Keyed by EquipmentName; the id overloads find entries by scanning the values.
        /// </summary>
        readonly ConcurrentDictionary<string, DxServiceLogSetting> mEquipmentLogSettings;
        public ConcurrentDictionary<string, DxServiceLogSetting> EquipmentLogSettings { get { return mEquipmentLogSettings; } }

        long mMaxFileSizeInBytes;
        int mMaxRollingFiles;
        /// <summary>
        /// Backup count used only when an equipment logger is first created;
        /// ChangeAllRollingFileSettings leaves it unchanged.
        /// </summary>
        int mMaxEquipmentRollingFiles;


        public DXLogManager(long pMaxFileSizeInBytes = 10000000, int pMaxRollingFiles = 10, int pMaxEquipmentRollingFiles = 5)
        {
            //Init the dictionaries
            mLoggers = new ConcurrentDictionary<string, ILog>();
            mEquipmentLogSettings = new ConcurrentDictionary<string, DxServiceLogSetting>();

            mMaxFileSizeInBytes = pMaxFileSizeInBytes;
            mMaxRollingFiles = pMaxRollingFiles;
            mMaxEquipmentRollingFiles = pMaxEquipmentRollingFiles;
            mCommonLogger = CommonLoggerFactory.CreateCommonRollingLogger(mMaxFileSizeInBytes, mMaxRollingFiles);
        }

        public void RefreshEquipmentLogSettings(List<DxServiceLogSetting> pEquipmentLogSettings)
        {
            // Replaces rather than merges: equipment missing from the new list loses its settings,
            // which makes every log type for it enabled again (see GetEquipmentLoggerName), while
            // loggers already cached stay in mLoggers.
            mEquipmentLogSettings.Clear();
            
            foreach (var item in pEquipmentLogSettings)
            {
                // TryAdd keeps the first entry when two settings share an EquipmentName; later
                // duplicates are dropped.
                mEquipmentLogSettings.TryAdd(item.EquipmentName, item);
            }
        }

        public void ChangeAllRollingFileSettings(long pMaxFileSizeInBytes, int pMaxRollingFiles)
        {
            // Skips reactivating every appender when neither limit has changed.
            if (mMaxFileSizeInBytes == pMaxFileSizeInBytes && mMaxRollingFiles == pMaxRollingFiles)
            {
                return;
            }

            mMaxFileSizeInBytes = pMaxFileSizeInBytes;
            mMaxRollingFiles = pMaxRollingFiles;

            // update for the _mCommonLogger
            LogHelper.UpdateRollingFileSettingsForLogger(mCommonLogger, pMaxFileSizeInBytes, pMaxRollingFiles);

            // update for all equipment loggers
            foreach (var item in mLoggers)
            {
                // Existing equipment loggers get pMaxRollingFiles here, while equipment loggers
                // created afterwards still use mMaxEquipmentRollingFiles.
                LogHelper.UpdateRollingFileSettingsForLogger(item.Value, pMaxFileSizeInBytes, pMaxRollingFiles);
            }
        }

        #region Wrapper methods

        public void Debug(string pMessage, string pGuid = "")
        {
            logForLevel(mCommonLogger, pMessage, LogHelper.Level.Debug, pGuid);
            // The Debug entry is published as an Info alert; separator characters are stripped
            // from the alert text but not from the file text.
            publishAlert(pMessage, VPLCSubscriptionEvent.Info, pGuid);
        }

        public void Error(string pMessage, string pGuid = "")
        {
            logForLevel(mCommonLogger, pMessage, LogHelper.Level.Error, pGuid);
            publishAlert(pMessage, VPLCSubscriptionEvent.Error, pGuid);
        }

        public void Exception(Exception pException, string pGuid = "")
        {
            if (pException == null)
                return;

            StringBuilder mySb = new StringBuilder();
            formatException(mySb, pException);
            // The whole formatted text, inner exceptions included, is both written and published
            // at Error level.
            Error(mySb.ToString(), pGuid);
        }

        #region Webservice Overloads

        public void Equipment(string pMessage, int pEquipmentId, LogHelper.EquipmentAppenderType pType, string pGuid = "", string pPrefix = "")
        {
            // Only the first setting with this id is used; with no match nothing is logged or
            // published, unlike the name overload, which logs even for equipment without settings.
            var theEquipmentLogSetting = mEquipmentLogSettings.Values.Where(x => x.EquipmentId == pEquipmentId).FirstOrDefault();

            if (theEquipmentLogSetting != null)
            {
                Equipment(pMessage, theEquipmentLogSetting.EquipmentName, pType, pGuid, "", pPrefix);
            }
        }
        #endregion

        public void Equipment(string pMessage, string pEquipmentName, LogHelper.EquipmentAppenderType pType, string pGuid = "", string pExceptionMessage = "", string pPrefix = "")
        {
            if (string.IsNullOrEmpty(pMessage) || string.IsNullOrEmpty(pEquipmentName))
                return;

            // An empty name means the settings disable this type, so the message is neither
            // written nor published.
            string loggerName = GetEquipmentLoggerName(pEquipmentName, pType);

            if (!string.IsNullOrEmpty(loggerName))
            {
                if (!string.IsNullOrEmpty(pPrefix))
                {
                    // The prefix goes on both texts so the file entry and the alert agree, e.g.
                    // prefix "[P1]" and message "timeout" give "[P1] timeout".
                    pMessage = pPrefix + " " + pMessage;

                    if (!string.IsNullOrEmpty(pExceptionMessage))
                        pExceptionMessage = pPrefix + " " + pExceptionMessage;
                }

                //Log to the correct log file first
                logForLevel(mLoggers[loggerName], pMessage, pType == EquipmentAppenderType.Error ? Level.Error : Level.Debug, pGuid);

                //Publish any errors and non info/DCI messages
                if (pType != EquipmentAppenderType.DCI)
                {
                    // The exception overloads pass ex.Message here, so the alert carries only the
                    // short message while the file received the full formatted text; for equipment
                    // "Press" the alert reads "[Press] - " followed by that text.
                    if (!string.IsNullOrEmpty(pExceptionMessage))
                        publishAlert("[" + pEquipmentName + "] - " + pExceptionMessage, convertAppenderToSubscription(pType), pGuid);
                    else
                        publishAlert("[" + pEquipmentName + "] - " + pMessage, convertAppenderToSubscription(pType), pGuid);
                }
            }
        }

        public string GetEquipmentLoggerName(string pEquipmentName, EquipmentAppenderType pType)
        {
            //Check the log settings and if not present or the requested settings are not enabled then abort the logging.
            DxServiceLogSetting theSetting;
            // When the equipment has no settings entry, enabled is never checked, so every type is
            // logged.
            if (mEquipmentLogSettings.TryGetValue(pEquipmentName, out theSetting))
            {
                int enabled = 1;

                switch (pType)
                {
                    case EquipmentAppenderType.Polling: enabled = theSetting.Polling; break;
                    case EquipmentAppenderType.Expression: enabled = theSetting.Expression; break;
                    case EquipmentAppenderType.DCI: enabled = theSetting.DCI; break;
                    case EquipmentAppenderType.Verbose: enabled = theSetting.Verbose; break;
                    case EquipmentAppenderType.Error: enabled = theSetting.Error; break;
                    case EquipmentAppenderType.Message: enabled = theSetting.Messaging; break;
                    case EquipmentAppenderType.Info: enabled = theSetting.Info; break;
                    default: enabled = 0; break;
                }

                // Settings are ints and only exactly 1 enables a type; 0, 2 or any other value
                // returns String.Empty.
                if (enabled != 1) // not enabled
                    return String.Empty;
            }

            // construct logger name
            string sLoggerName = LogHelper.GetEquipmentLogName(pEquipmentName, pType);
            // Create logger if we don't already have one.
            if (!mLoggers.ContainsKey(sLoggerName))
            {
                // The factory reuses the log4net logger of the same name and adds an appender only
                // when none with that appender name exists, so creating it again does not
                // duplicate file output.
                var theLogger = EquipmentLoggerFactory.CreateEquipmentRollingLogger(pEquipmentName, pType, mMaxFileSizeInBytes, mMaxEquipmentRollingFiles);
                mLoggers[sLoggerName] = theLogger;
            }
            return sLoggerName;
        }

        #region Webservice Overloads

        public void Equipment(Exception pException, int pEquipmentId, LogHelper.EquipmentAppenderType pType, string pGuid = "", string pPrefix = "")
        {
            var theEquipmentLogSetting = mEquipmentLogSettings.Values.Where(x => x.EquipmentId == pEquipmentId).FirstOrDefault();

            if (theEquipmentLogSetting != null)
            {
                Equipment(pException, theEquipmentLogSetting.EquipmentName, pType, pGuid, pPrefix);
            }
        }
        #endregion

        public void Equipment(Exception pException, string pEquipmentName, LogHelper.EquipmentAppenderType pType, string pGuid = "", string pPrefix = "")
        {
            if (pException == null)
                return;

            StringBuilder mySb = new StringBuilder();
            formatException(mySb, pException);
            Equipment(mySb.ToString(), pEquipmentName, pType, pGuid, pException.Message, pPrefix);
        }

        #endregion

        #region Private Helper Methods
        /// <summary>
        /// LogHelper.Level has only Debug and Error, so each call writes one entry; pGuid is
        /// accepted but not written to the file.
        /// </summary>
        private void logForLevel(ILog pLogger, string pMessage, LogHelper.Level pLevel,string pGuid)
        {
            if (pLogger == null)
                return;

            if (string.IsNullOrEmpty(pMessage))
                return;

            switch (pLevel)
            {
                case LogHelper.Level.Debug:
                    pLogger.Debug(pMessage);
                    break;

                case LogHelper.Level.Error:
                    pLogger.Error(pMessage);
                    break;
            }
        }

        private void publishAlert(string pMessage, VPLCSubscriptionEvent pAlertType, string pGuid)
        {
            if (string.IsNullOrEmpty(pMessage))
                return;

            // Stripping happens only on the alert path, after the file entry has already been
            // written.
            pMessage = RemoveSeparatorCharacters(pMessage);

            AlertsPublisher.Instance.PostAlert(pAlertType, pMessage, pGuid);
        }

        private VPLCSubscriptionEvent convertAppenderToSubscription(LogHelper.EquipmentAppenderType pType)
        {
            // DCI falls through to Info, though Equipment never publishes DCI messages.
            if (pType == EquipmentAppenderType.Error)
                return VPLCSubscriptionEvent.Error;

            switch (pType)
            {
                case EquipmentAppenderType.Verbose: return VPLCSubscriptionEvent.Verbose;
                case EquipmentAppenderType.Message: return VPLCSubscriptionEvent.Message;
                case EquipmentAppenderType.Polling: return VPLCSubscriptionEvent.Polling;
                case EquipmentAppenderType.Info: return VPLCSubscriptionEvent.Info;
                case EquipmentAppenderType.Expression: return VPLCSubscriptionEvent.Expression;
                default: return VPLCSubscriptionEvent.Info;
            }

        }

        /// <summary>
        /// Appends message, type, target site, source and stack trace, then recurses into each
        /// inner exception under an "[Inner Excception]:" header, so a chain of three exceptions
        /// gives three blocks from outer to inner.
        /// </summary>
        internal void formatException(StringBuilder sb, Exception ex)
        {
            sb.Append(" [Message]: " + ex.Message);
            sb.Append("  [Exception]: " + ex.GetType()?.ToString());
            if (ex.TargetSite != null)
                sb.Append("  [Targetsite]: " + ex.TargetSite?.ToString());
            sb.Append("  [Source]: " + ex.Source);
            sb.Append(System.Environment.NewLine);
            sb.Append("[StackTrace]: " + ex.StackTrace + System.Environment.NewLine);

            if (ex.InnerException != null)
            {
                sb.Append(System.Environment.NewLine + "[Inner Excception]:");
                formatException(sb, ex.InnerException);
            }

        }

        /// <summary>
        /// Null or empty input yields an empty string, not null.
        /// </summary>
        public string RemoveSeparatorCharacters(string pMessage)
        {
            if (string.IsNullOrEmpty(pMessage))
                return string.Empty;


            // Removes every occurrence of both the field and the record separator characters.
            return pMessage.ToString().Replace(Elleza.IXRORIO.Service.DXCommon.Constants.FIELD_SEPARATOR.ToString(), string.Empty)
                .Replace(Elleza.IXRORIO.Service.DXCommon.Constants.RECORD_SEPARATOR.ToString(), string.Empty);
        }

        #endregion
    }
}
