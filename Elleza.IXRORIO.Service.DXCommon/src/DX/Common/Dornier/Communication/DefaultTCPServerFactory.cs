/*
 * Builds TCPAsyncServer instances for a given port, all sharing one DefaultTCPStateFactory and
 * reading the endian setting from the current user configuration at each call.
 */
using Elleza.IXRORIO.Service.DXCommon;

namespace Elleza.DX.Common.Dornier.Communication
{
    public class DefaultTCPServerFactory : ITCPServerFactory
    {
        private readonly ITCPStateFactory m_stateFactory;

        public DefaultTCPServerFactory()
        {
            m_stateFactory = new DefaultTCPStateFactory();
        }

        public ITCPServer CreateTCPServer(int p_port)
        {
            return new TCPAsyncServer(p_port, m_stateFactory, UserConfiguration.Current.ChangeEndian);
        }
    }
}
