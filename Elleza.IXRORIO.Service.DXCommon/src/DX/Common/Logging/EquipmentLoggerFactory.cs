using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using System;

namespace Elleza.DX.Common.Logging
{
    /// <summary>
    /// Builds per-equipment, per-category loggers, each writing to
    /// Logs\&lt;equipment&gt;\&lt;category&gt;.log.
    /// </summary>
    public static class EquipmentLoggerFactory
    {
        private static object m_oLocker = new object();

        /// <summary>
        /// Creates a new equipment rolling file logger object
        /// </summary>
        /// <param name="pEquipment">Equipment Name</param>
        /// <param name="pAppenderType">Appender type</param>
        /// <param name="pMaxFileSizeInBytes">File size in bytes, default to 10mb</param>
        /// <param name="pMaxRollingFiles">Maximum number of files, default to 5</param>
        /// <returns></returns>
        public static ILog CreateEquipmentRollingLogger(string pEquipment, LogHelper.EquipmentAppenderType pAppenderType, long pMaxFileSizeInBytes = 10000000, int pMaxRollingFiles = 5)
        {
            //Create a ILog object for this equipment
            ILog log = LogManager.GetLogger(LogHelper.GetEquipmentLogName(pEquipment, pAppenderType));

            //Get logger object
            Logger logger = (Logger)log.Logger;

            // The lock stops two threads adding duplicate appenders to the same shared log4net
            // logger.
            lock (m_oLocker)
            {
                //loop through Appenders in the logger
                //if pAppender already exists in the logger, then do not create new Appender
                string sAppenderName = LogHelper.GetAppenderName(pEquipment, pAppenderType);
                // True when an appender with this name is already attached, meaning the logger was
                // set up before.
                bool isBreak = false;
                foreach (IAppender appender in logger.Appenders)
                {
                    if (appender.Name == sAppenderName)
                        isBreak = true;
                }

                if (!isBreak)
                {
                    //Add File Appender, change Directory and File Name format
                    logger.AddAppender(CreateRollingFileAppender(pEquipment, pAppenderType, pMaxFileSizeInBytes, pMaxRollingFiles));
                }

                //Set the logging level to ALL
                logger.Level = logger.Hierarchy.LevelMap["ALL"];

                // Additivity off keeps equipment entries out of the root and common logs.
                logger.Additivity = false;

                //Marks the repository as configured and no further configuration will happend
                logger.Repository.Configured = true;

            }

            //Return the logger for this equipment
            return log;
        }

        #region Private Helper Methods

        internal static IAppender CreateRollingFileAppender
            (string pEquipment, LogHelper.EquipmentAppenderType pAppenderType, long pMaxFileSizeInBytes, int pMaxRollingFiles)
        {
            // An empty name would give a path directly under Logs and an ambiguous logger name.
            if (string.IsNullOrEmpty(pEquipment))
                throw new ArgumentException("pEquipment");

            RollingFileAppender appender = LogHelper.CreateBasicRollingFileAppender(LogHelper.GetAppenderName(pEquipment, pAppenderType), LogHelper.GetEquipmentAppenderLogPath(pEquipment, pAppenderType), pMaxFileSizeInBytes, pMaxRollingFiles);
          
            //Set the logging level to ALL
            appender.Threshold = Level.All;

            //Activate any settings
            appender.ActivateOptions();

            return appender;
        }

        #endregion
    }
}
