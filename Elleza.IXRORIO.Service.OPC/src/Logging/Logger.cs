/*
 * Configures log4net from a watched config file, resolved against the current directory, on the
 * first call, then returns the same "OPC" logger on every later call.
 */
using System.IO;
using log4net;
using log4net.Config;

namespace Elleza.IXRORIO.Service.OPC.Logging
{
    public static class Logger
    {
        private static readonly string LOG_CONFIG_FILE = @".\Elleza.IXRORIO.Service.OPC.dll.log4net";
        private static ILog m_oLogger;

        public static ILog GetLogger()
        {
            if(m_oLogger == null)
            {
                XmlConfigurator.ConfigureAndWatch(new FileInfo(LOG_CONFIG_FILE));

                m_oLogger = LogManager.GetLogger("OPC");
            }

            return m_oLogger;
        }
    }
}
