/*
 * Chooses the per-connection TCP state by protocol: Dornier gets a DornierTCPState carrying the
 * endian flag, and every other protocol value gets an inert NullTCPState.
 */
namespace Elleza.DX.Common.Dornier.Communication
{
    public class DefaultTCPStateFactory : ITCPStateFactory
    {
        public DefaultTCPStateFactory() { }

        public ITCPState CreateTCPState(SupportedProtocol p_protocol, bool p_changeEndian)
        {
            if (p_protocol == SupportedProtocol.Dornier)
            {
                return new DornierTCPState(p_changeEndian);
            }
            else
            {
                return new NullTCPState();
            }
        }
    }
}
