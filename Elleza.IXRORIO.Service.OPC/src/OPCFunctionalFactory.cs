/*
 * Builds a container holding UA discover and browser parts that share one logger. CreateContainer
 * falls back to the shared logger from Logger when no logger is passed.
 */
using log4net;
using Elleza.IXRORIO.Service.OPC.Logging;
using Elleza.IXRORIO.Service.OPC.UA;

namespace Elleza.IXRORIO.Service.OPC
{
    public class OPCFunctionalFactory
    {
        public static OPCFunctionalContainer CreateContainer(OPCType p_enumType, ILog p_oLogger = null)
        {
            return CreateUAContainer(p_oLogger == null ? Logger.GetLogger() : p_oLogger);
        }

        /// <summary>
        /// Called directly, this passes a null logger on to both parts unchanged.
        /// </summary>
        public static OPCFunctionalContainer CreateUAContainer(ILog p_oLogger)
        {
            return new OPCFunctionalContainer
            {
                Discover = new OPCUADiscover(p_oLogger),
                Browser = new OPCUABrowser(p_oLogger)
            };
        }
    }
}
