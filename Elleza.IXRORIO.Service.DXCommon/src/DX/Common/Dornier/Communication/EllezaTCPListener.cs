/*
 * Subclasses TcpListener only to expose its protected Active flag through the public IsActive
 * property.
 */
using System.Net;
using System.Net.Sockets;

namespace Elleza.DX.Common.Dornier.Communication
{
    public class EllezaTCPListener : TcpListener
    {
        public EllezaTCPListener(IPAddress p_oAddress, int p_nPort) : base(p_oAddress, p_nPort) { }

        public bool IsActive
        {
            get { return this.Active; }
        }
    }
}
