/*
 * Per-connection state for a DCI client: the remote endpoint, an authentication status, and two
 * maps from machine id to subscription and to playback. GetSubscription and GetPlayback find the
 * entry for the message's MachineID. When none exists and creation is allowed, they build one
 * linked to these settings and store it; otherwise they return null.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.IXRORIO.Core;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client
{
  public class DCIClientSettings
  {
    private EndPoint m_oRemoteEndPoint;
    public System.Net.EndPoint RemoteEndPoint
    {
      get { return m_oRemoteEndPoint; }
    }

    public Elleza.IXRORIO.Core.DCIClientAuthenticated AuthenticationStatus { get; set; }

    public Dictionary<int, DCIClientMachineSubscription> MachineSubscriptions { get; set; }
    public Dictionary<int, DCIClientMachinePlayback> MachinePlaybacks { get; set; }

    public DCIClientSettings(EndPoint p_oRemoteEndPoint)
    {
      m_oRemoteEndPoint = p_oRemoteEndPoint;
      MachineSubscriptions = new Dictionary<int, DCIClientMachineSubscription>();
      MachinePlaybacks = new Dictionary<int, DCIClientMachinePlayback>();
    }

    public DCIClientMachineSubscription GetSubscription(ADCIMessage p_message, bool p_createIfNotFound = true)
    {
      // FirstOrDefault returns a default KeyValuePair when no key matches, and its Value is null,
      // which triggers the creation below.
      var subscription = MachineSubscriptions.FirstOrDefault(x => x.Key == p_message.MachineID).Value;
      if (subscription == null && p_createIfNotFound)
      {
        subscription = new DCIClientMachineSubscription(p_message, this);
        MachineSubscriptions.Add(p_message.MachineID, subscription);
      }
      return subscription;
    }

    public DCIClientMachinePlayback GetPlayback(ADCIMessage p_message, bool p_createIfNotFound = true)
    {
      var playback = MachinePlaybacks.FirstOrDefault(x => x.Key == p_message.MachineID).Value;
      // Uses the same lookup-and-create steps as GetSubscription, for playbacks.
      if (playback == null && p_createIfNotFound)
      {
        playback = new DCIClientMachinePlayback(p_message, this);
        MachinePlaybacks.Add(p_message.MachineID, playback);
      }
      return playback;
    }
  }
}
