/*
 * Per-machine subscription state for one DCI client. It holds the machine id and name, the poll
 * rate (1000 unless given), the owning settings, and the message's Paths when the message is a
 * request. It also copies AssociatedId and ClientId when the message exposes them. The variable,
 * parameter and streamed-subscription lists stay null until set, and IsSubscribed starts false.
 */
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System;
using System.Collections.Generic;
using DCIStreamedDataSubscription = Elleza.IXRORIO.Core.DCIStreamedDataSubscription;

namespace Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client
{
  public class DCIClientMachineSubscription : IDCIMessageProperties
  {
    /// <summary>
    /// Used whenever the constructor is called without p_pollRate, including from
    /// DCIClientSettings.GetSubscription.
    /// </summary>
    private const int DEFAULT_POLL_RATE = 1000;

    private DCIClientSettings m_settings;

    private int m_machineID;
    public int MachineID
    {
      get { return m_machineID; }
    }
    private string m_machineName;
    public string MachineName
    {
      get { return m_machineName; }
    }

    public IEnumerable<string> Paths { get; set; }
    public int PollRate { get; set; }
    public DCIClientSettings AssociatedSettings
    {
      get { return m_settings; }
    }
    public List<DCIStreamedDataSubscription> StreamedDataSubscriptions { get; set; }
    public List<string> MacroVariables { get; set; }
    public List<string> SystemVariables { get; set; }
    public List<string> ToolOffsetList { get; set; }
    public List<string> WorkOffsetList { get; set; }
    public List<string> Variables { get; set; }
    public List<Parameter> Parameters { get; set; }
    public bool IsSubscribed { get; set; }

    public Version ProtocolVersion { get; set; }


    public string AssociatedId { get; set; }
    public string ClientId { get; set; }

    public DCIClientMachineSubscription(
      ADCIMessage p_message,
      DCIClientSettings p_settings = null,
      int p_pollRate = DEFAULT_POLL_RATE)
    {
      m_machineID = p_message.MachineID;
      m_machineName = p_message.MachineName;
      m_settings = p_settings;
      PollRate = p_pollRate;
      // A message that is not a request leaves Paths null, so readers must check for null before
      // enumerating it.
      ADCIRequestMessage reqMsg = p_message as ADCIRequestMessage;
      if (reqMsg != null)
      {
        Paths = reqMsg.Paths;
      }
      IDCIMessageProperties dciProp = p_message as IDCIMessageProperties;
      if (dciProp != null)
      {
        AssociatedId = dciProp.AssociatedId;
        ClientId = dciProp.ClientId;
      }
    }

  }
}
