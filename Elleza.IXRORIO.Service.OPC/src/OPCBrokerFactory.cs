/*
 * Builds a UA broker whose discover and browser parts share one logger. CreateOPCBroker
 * substitutes the shared logger from Logger when none is passed, so that path always hands a
 * non-null logger on.
 */
using log4net;
using Elleza.IXRORIO.Service.OPC.Logging;
using Elleza.IXRORIO.Service.OPC.UA;

namespace Elleza.IXRORIO.Service.OPC
{
    public class OPCBrokerFactory
    {
        public static IOPCBroker CreateOPCBroker(OPCType p_enumType, ILog p_oLogger = null)
        {
            return CreateUABroker(p_oLogger == null ? Logger.GetLogger() : p_oLogger);
        }

        public static OPCUABroker CreateUABroker(ILog p_oLogger)
        {
            var oContainer = new OPCFunctionalContainer
            {
                Discover = new OPCUADiscover(p_oLogger),
                Browser = new OPCUABrowser(p_oLogger)
            };

            // When CreateUABroker is called directly with null, the null logger still reaches the
            // discover and browser parts above, and only the broker is built with its constructor
            // that takes no logger.
            if(p_oLogger != null)
                return new OPCUABroker(oContainer, p_oLogger);

            return new OPCUABroker(oContainer);
        }
    }
}
