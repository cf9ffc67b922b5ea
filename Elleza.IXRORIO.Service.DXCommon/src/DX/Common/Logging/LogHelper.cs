using log4net.Appender;
using log4net.Layout;
using System;

namespace Elleza.DX.Common.Logging
{
    /// <summary>
    /// Naming rules: logger "&lt;equipment&gt;&lt;type&gt;Logger", appender
    /// "&lt;equipment&gt;&lt;type&gt;Appender", e.g. "Lathe1" and Error give "Lathe1ErrorLogger".
    /// </summary>
    public static class LogHelper
    {
        public enum EquipmentAppenderType
        {
            Expression,
            Info,
            Polling,
            Message,
            Error,
            Verbose,
            DCI
        }

        public enum CommonAppenderType
        {
            Debug,
            Error
        }
        /// <summary>
        /// Only the two levels this library routes; anything else is ignored by logForLevel.
        /// </summary>
        public enum Level
        {
            Debug, Error
        }

        public static string GetEquipmentLogName(string pEquipment, EquipmentAppenderType pAppenderType)
        {
            //Combine Equipment Name and Appender Type to create the logger name
            if (string.IsNullOrEmpty(pEquipment))
                throw new ArgumentException(pEquipment);

            return string.Format("{0}{1}Logger", pEquipment, pAppenderType.ToString());
        }

        internal static string GetAppenderName(string pEquipment, EquipmentAppenderType pAppenderType)
        {
            //Combine Equipment Name and Appender Type to create the Appender name
            if (string.IsNullOrEmpty(pEquipment))
                throw new ArgumentException(pEquipment);
            return string.Format("{0}{1}Appender", pEquipment, pAppenderType.ToString());
        }

        internal static string GetEquipmentAppenderLogPath(string pEquipment, EquipmentAppenderType pAppenderType)
        {
            //Combine Equipment Name and Appender Type to create the log file
            if (string.IsNullOrEmpty(pEquipment))
                throw new ArgumentException(pEquipment);

            // Relative to the process working directory, so files move if the service starts in
            // another folder.
            return string.Format(@".\Logs\{0}\{1}.log", pEquipment, pAppenderType.ToString());
        }

        internal static string GetCommonAppenderLogPath(CommonAppenderType pAppenderType)
        {
            return GetCommonAppenderLogPath(pAppenderType.ToString());
        }

        internal static string GetCommonAppenderLogPath(string pAppender)
        {
            //Combine Common Appender Type to create the log file
            return string.Format(@".\Logs\Common\{0}.log", pAppender);
        }

        /// <summary>
        /// Changes every rolling appender on the logger in place; ActivateOptions must follow for
        /// the new limits to apply.
        /// </summary>
        internal static void UpdateRollingFileSettingsForLogger(log4net.ILog pLogger,long pMaxFileSizeInBytes, int pMaxRollingFiles)
        {
            if (pLogger == null || pLogger.Logger == null || pLogger.Logger.Repository == null)
                return;

            // this is where we can change the file size
            var theLog = pLogger.Logger as log4net.Repository.Hierarchy.Logger;

            if (theLog == null)
                return;

            var theAppenders = theLog.Appenders;
            if (theAppenders != null && theAppenders.Count > 0)
            {
                for (int iIdx = 0; iIdx < theAppenders.Count; iIdx++)
                {
                    var theAppender = theAppenders[iIdx] as RollingFileAppender;
                    if (theAppender != null)
                    {
                        theAppender.MaxFileSize = pMaxFileSizeInBytes;
                        theAppender.MaxSizeRollBackups = pMaxRollingFiles;
                        theAppender.ActivateOptions();
                    }
                }
            }
        }

        internal static RollingFileAppender CreateBasicRollingFileAppender
            (string pName, string pLogFile, long pMaxFileSizeInBytes, int pMaxRollingFiles)
        {
            //Create and instance of the rolling file appender
            RollingFileAppender appender = new RollingFileAppender();

            //Set equipment path as folder under application Logs folder and filename as logname.log
            //will look something like Logs\Equipment Name\Debug.log
            appender.Name = pName;
            appender.File = pLogFile;
            // With Size rolling, a full file is renamed to .1, .2 and so on up to
            // MaxSizeRollBackups; older ones are deleted.
            appender.AppendToFile = true;

            //Clean-up of old archived applications logs is done during the file appending operation
            appender.RollingStyle = RollingFileAppender.RollingMode.Size;
            appender.MaxSizeRollBackups = pMaxRollingFiles;
            appender.MaxFileSize = pMaxFileSizeInBytes;
            // The active file keeps a fixed name, e.g. Debug.log, while backups get numbered
            // suffixes.
            appender.StaticLogFileName = true;

            //Allow multiple processs to write the log file simultaneous
            appender.LockingModel = new FileAppender.MinimalLock();
            // DatePattern only matters for date rolling, so with Size rolling it has no effect on
            // file names.
            appender.DatePattern = "yyyy-MM-dd HH:mm:ss.fff";

            // Define the layout of the log entry
            PatternLayout layout = new PatternLayout();
            // Example line: date, level padded to 5 characters, message, then any exception text.
            layout.ConversionPattern = "%date %-5level - %message%newline%exception";
            layout.ActivateOptions();
            appender.Layout = layout;

            return appender;
        }

    }
}
