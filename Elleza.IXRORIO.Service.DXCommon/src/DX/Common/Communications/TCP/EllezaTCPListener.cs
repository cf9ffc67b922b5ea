/*
 * Exposes TcpListener's protected Active flag as the public IsActive, telling callers whether the
 * listener is started.
 */
namespace Elleza.DX.Common.Communications.TCP
{
	using System.Net;
	using System.Net.Sockets;

	public class EllezaTCPListener : TcpListener
	{
		public bool IsActive { get { return this.Active; } }

		public EllezaTCPListener(IPAddress p_oAddress, int p_nPort) : base(p_oAddress, p_nPort) { }
	}
}
