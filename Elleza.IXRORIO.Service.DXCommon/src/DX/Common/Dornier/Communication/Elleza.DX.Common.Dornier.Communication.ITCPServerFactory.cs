/*
 * Builds an ITCPServer from a port number alone, with no protocol argument.
 */
namespace Elleza.DX.Common.Dornier.Communication
{
    public interface ITCPServerFactory
    {
        ITCPServer CreateTCPServer(int p_port);
    }
}
