namespace Elleza.DX.Common.Communications.TCP
{
	using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.TCP;

	/// <summary>
	/// A basic state factory that can create an ITCPState based on a given SupportedProtocol.
	/// </summary>
	public class DefaultTCPStateFactory : ITCPStateFactory
	{
		public DefaultTCPStateFactory() { }
		/// <summary>
		/// Only DCI has a real state; any other protocol gets a NullTCPState.
		/// </summary>
		public ITCPState CreateTCPState(SupportedProtocol p_protocol, bool p_changeEndian)
		{
			switch (p_protocol)
			{
				case SupportedProtocol.DCI: return new DCITCPState(p_changeEndian);
				
				default: return new NullTCPState();
			}
		}
	}
}
