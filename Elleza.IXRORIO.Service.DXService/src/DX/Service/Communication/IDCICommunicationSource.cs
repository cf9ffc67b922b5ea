/*
 * Processes a DCI protocol message along with its version string.
 */
using System;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;

namespace Elleza.DX.Service.Communication
{
	public interface IDCICommunicationSource
	{
		void ProcessMessage(ADCIMessage p_dciMessage, String p_version);
	}
}
