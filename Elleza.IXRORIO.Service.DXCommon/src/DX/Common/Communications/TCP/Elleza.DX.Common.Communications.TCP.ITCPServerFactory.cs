/*
 * Builds ITCPServer instances for a given port and protocol, and exposes a Port.
 */
namespace Elleza.DX.Common.Communications.TCP
{
	public interface ITCPServerFactory
    {
        ITCPServer CreateTCPServer(int p_port, SupportedProtocol p_protocol);

        int Port { get; }
    }
}
