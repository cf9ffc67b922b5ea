using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Filter;
using log4net.Repository.Hierarchy;
using System.Linq;

namespace Elleza.DX.Common.Logging
{
    public static class CommonLoggerFactory
    {
        /// <summary>
        /// Creates error and debug logging object that will save to Logs\Common\Debug.log and Error.log archiving based on provided settings
        /// </summary>
        /// <param name="pMaxFileSizeInBytes">File size in bytes, default to 10mb</param>
        /// <param name="pMaxRollingFiles">Maximum number of files, default to 10</param>
        /// <returns></returns>
        public static ILog CreateCommonRollingLogger(long pMaxFileSizeInBytes = 10000000, int pMaxRollingFiles = 10)
        {
            //Create a ILog object
            ILog log = LogManager.GetLogger("CommonLogger");

            //Get logger object
            Logger logger = (Logger)log.Logger;

            //Add Debug & Info logging level appender
            logger.AddAppender(CreateRollingFileAppender(LogHelper.CommonAppenderType.Debug, Level.Debug, Level.Warn, pMaxFileSizeInBytes, pMaxRollingFiles));

            //Add Error & Fatal logging level appender
            logger.AddAppender(CreateRollingFileAppender(LogHelper.CommonAppenderType.Error, Level.Error, Level.Fatal, pMaxFileSizeInBytes, pMaxRollingFiles));

            //Set the logging level to ALL
            logger.Level = logger.Hierarchy.LevelMap["ALL"];

            // Additivity off keeps these messages out of the root logger's appenders, so each
            // entry is written only to Debug.log or Error.log.
            logger.Additivity = false;

            //Marks the repository as configured and no further configuration will happend
            logger.Repository.Configured = true;

            //Return the logger
            return log;
        }

        /// <summary>
        /// Creates an new simple rolling logger under the folder Logs\Common with a selected file name and archives based on provided settings
        /// </summary>
        /// <param name="pLoggerName">Logger name to use</param>
        /// <param name="pAppenderName">Appender name to use</param>
        /// <param name="pMaxFileSizeInBytes">File size in bytes, default to 10mb</param>
        /// <param name="pMaxRollingFiles">Maximum number of files, default to 10</param>
        /// <returns></returns>
        public static ILog CreateSimpleRollingLogger(string pLoggerName, string pAppenderName, long pMaxFileSizeInBytes = 10000000, int pMaxRollingFiles = 10)
        {
            //Create a ILog object
            ILog log = LogManager.GetLogger(pLoggerName);

            //Get logger object
            Logger logger = (Logger)log.Logger;

            // The single appender spans All to Fatal, so every level goes to the one file named
            // after pAppenderName.
            logger.AddAppender(CreateRollingFileAppender(pAppenderName, Level.All, Level.Fatal, pMaxFileSizeInBytes, pMaxRollingFiles));

            //Set the logging level to ALL
            logger.Level = logger.Hierarchy.LevelMap["ALL"];

            // Additivity off stops entries also reaching appenders on ancestor loggers.
            logger.Additivity = false;

            //Marks the repository as configured and no further configuration will happend
            logger.Repository.Configured = true;

            //Return the logger
            return log;
        }

        #region Private Helper Methods

        /// <summary>
        /// Uses the enum name as both appender name and file name, e.g. Error gives
        /// Logs\Common\Error.log.
        /// </summary>
        internal static IAppender CreateRollingFileAppender
            (LogHelper.CommonAppenderType pAppenderType, Level pMinLevel, Level pMaxLevel, long pMaxFileSizeInBytes, int pMaxRollingFiles)
        {
            return CreateRollingFileAppender(pAppenderType.ToString(), pMinLevel, pMaxLevel, pMaxFileSizeInBytes, pMaxRollingFiles);
        }

        internal static IAppender CreateRollingFileAppender(string pAppender, Level pMinLevel, Level pMaxLevel, long pMaxFileSizeInBytes, int pMaxRollingFiles)
        {
            RollingFileAppender appender = LogHelper.CreateBasicRollingFileAppender(pAppender, LogHelper.GetCommonAppenderLogPath(pAppender), pMaxFileSizeInBytes, pMaxRollingFiles);

            // The level range filter splits output by level: with Debug..Warn and Error..Fatal on
            // two appenders, each event lands in exactly one file.
            LevelRangeFilter filter = new LevelRangeFilter();
            filter.LevelMin = pMinLevel;
            filter.LevelMax = pMaxLevel;
            appender.AddFilter(filter);

            //Activate any settings
            appender.ActivateOptions();

            // Options were activated after the filter was added, so the appender is ready to be
            // attached.
            return appender;
        }

        #endregion
    }
}
