/*
 * Makes an ITCPState in this namespace from a protocol value and an endian flag.
 */
namespace Elleza.DX.Common.Dornier.Communication
{
    public interface ITCPStateFactory
    {
        ITCPState CreateTCPState(SupportedProtocol p_protocol, bool p_changeEndian);
    }
}
