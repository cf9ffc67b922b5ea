/*
 * Event arguments that carry a DCI message and a protocol version string, both fixed at
 * construction and read-only afterwards.
 */
using System;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;

namespace Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Event
{
  public class DCIMessageEventArgs : EventArgs
  {
    private ADCIMessage m_dciMessage;
    public ADCIMessage Message
    {
      get { return m_dciMessage; }
    }

    private string m_sProtocolVersion;
    public string ProtocolVersion
    {
      get { return m_sProtocolVersion; }
    }

    public DCIMessageEventArgs(ADCIMessage p_dciMessage, string p_version)
    {
      m_dciMessage = p_dciMessage;
      m_sProtocolVersion = p_version;
    }

  }
}
