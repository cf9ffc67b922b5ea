/*
 * Builds TCPAsyncServer instances that share one DefaultTCPStateFactory and take the endian
 * setting from the current user configuration when each server is created.
 */
namespace Elleza.DX.Common.Communications.TCP
{
	/// <summary>
	/// A basic ITCPServerFactory that produces ITCPServers with a basic ITCPStateFactory.
	/// </summary>
	public class DefaultTCPServerFactory : ITCPServerFactory
	{
		#region Properties...

		public int Port { get { return m_port; } }
		#endregion

		#region Methods...

		public ITCPServer CreateTCPServer(int p_port, SupportedProtocol p_protocol)
		{
			// Port reports the port passed to the latest call, or 0 before any call.
			m_port = p_port;
			return new TCPAsyncServer(p_port, m_stateFactory, Elleza.IXRORIO.Service.DXCommon.UserConfiguration.Current.ChangeEndian, p_protocol);
		}
		#endregion

		readonly ITCPStateFactory m_stateFactory;
		int m_port;
		#region ( constructors )...
		public DefaultTCPServerFactory()
		{
			m_stateFactory = new DefaultTCPStateFactory();
		}
		#endregion
	}
}
