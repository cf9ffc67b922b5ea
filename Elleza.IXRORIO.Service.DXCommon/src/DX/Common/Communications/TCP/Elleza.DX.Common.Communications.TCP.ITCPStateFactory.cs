/*
 * Creates an ITCPState for a given protocol value and endian flag.
 */
using Elleza.IXRORIO.Service.DXCommon.Communications.TCP;

namespace Elleza.DX.Common.Communications.TCP
{
    public interface ITCPStateFactory
    {
        ITCPState CreateTCPState(SupportedProtocol p_protocol, bool p_changeEndian);
    }
}
