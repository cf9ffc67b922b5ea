/*
 * Last-resort logger for faults inside the logging code itself. Messages go to a simple rolling
 * logger named "LogLibraryLogger" writing Logs\Common\LogLibraryFileAppender.log; any exception
 * raised while logging is written to the Windows Application event log instead. WriteToEventLog
 * swallows its own failures, so the chain ends there and the level methods do not throw.
 */
using log4net;
using log4net.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;
using System.Diagnostics;

namespace Elleza.DX.Common.Logging
{
    public class LogLibraryLogger
    {
        //The log singleton instance
        private static ILog m_oLogger;

        /// <summary>
        /// Built on first access and reused afterwards, with the factory defaults of 10,000,000
        /// bytes and 10 backups.
        /// </summary>
        public static ILog LibraryLogger
        {
            get
            {
                if (m_oLogger == null)
                {
                    m_oLogger = CommonLoggerFactory.CreateSimpleRollingLogger("LogLibraryLogger", "LogLibraryFileAppender");
                }

                return m_oLogger;
            }
        }

        #region Exception Logging

        public static void Debug(string pMessage)
        {
            try
            {
                LibraryLogger.Debug(pMessage);
            }
            catch (Exception ex)
            {
                WriteToEventLog(ex);
            }
        }

        public static void Info(string pMessage)
        {
            try
            {
                LibraryLogger.Info(pMessage);
            }
            catch (Exception ex)
            {
                WriteToEventLog(ex);
            }
        }

        public static void Warn(string pMessage)
        {
            try
            {
                LibraryLogger.Warn(pMessage);
            }
            catch (Exception ex)
            {
                WriteToEventLog(ex);
            }
        }

        public static void Error(string pMessage)
        {
            try
            {
                LibraryLogger.Error(pMessage);
            }
            catch (Exception ex)
            {
                WriteToEventLog(ex);
            }
        }

        public static void Fatal(string pMessage)
        {
            try
            {
                LibraryLogger.Fatal(pMessage);
            }
            catch (Exception ex)
            {
                WriteToEventLog(ex);
            }
        }

        /// <summary>
        /// Null is ignored; otherwise message and stack trace are joined by a newline and logged at
        /// Error level, without inner exceptions.
        /// </summary>
        public static void Exception(Exception ex)
        {
            if (ex == null)
                return;

            Error(ex.Message + System.Environment.NewLine + ex.StackTrace);
        }

        public static void WriteToEventLog(Exception ex)
        {
            String cs_Source = "Elleza Logging Library";

            try
            {
                // The source is registered under the Application log on first use; if registering
                // or writing fails, the entry is dropped silently.
                if (!EventLog.SourceExists(cs_Source))
                {
                    EventLog.CreateEventSource(cs_Source, "Application");
                }

                EventLog.WriteEntry(cs_Source, ex.Message + System.Environment.NewLine + ex.StackTrace, EventLogEntryType.Error);
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
