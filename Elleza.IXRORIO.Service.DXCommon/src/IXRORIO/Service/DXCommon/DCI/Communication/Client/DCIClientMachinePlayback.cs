/*
 * Per-machine playback state for one DCI client. It copies the machine id and name from the
 * message, and also AssociatedId and ClientId when the message exposes them. It then owns an
 * unbounded blocking queue of events, interlocked initialized and complete flags, and a
 * cancellation source. IsReadyForNextChunk reports true once two or fewer events are queued.
 * Cancel signals the token exposed through CancellationToken, which IsBeingCancelled reflects.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client
{
  public class DCIClientMachinePlayback : IDCIMessageProperties
  {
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
    public DateTimeOffset StartDateTime { get; set; }
    public DateTimeOffset StopDateTime { get; set; }

    public DCIClientSettings AssociatedSettings
    {
      get { return m_settings; }
    }
    public BlockingCollection<ADxDCIEvent> DCIClientEvents { get; set; }

    /// <summary>
    /// The flags are stored as longs so that Interlocked.Read and Exchange make each read and write
    /// atomic across threads; 1 means true and 0 means false.
    /// </summary>
    private long m_isInitialized;
    public bool IsInitialized
    {
      get { return Interlocked.Read(ref m_isInitialized) == 1; }
      set { Interlocked.Exchange(ref m_isInitialized, Convert.ToInt64(value)); }
    }

    private long m_isComplete;
    public bool IsComplete
    {
      get { return Interlocked.Read(ref m_isComplete) == 1; }
      set { Interlocked.Exchange(ref m_isComplete, Convert.ToInt64(value)); }
    }

    public bool IsReadyForNextChunk
    {
      // With 3 queued events this is false, and with 2 it is true. The count is read without a
      // lock, so it can change right after.
      get { return (DCIClientEvents.Count <= 2); }
    }

    public Version ProtocolVersion { get; set; }

    public System.Threading.CancellationToken CancellationToken => m_cancellationSource.Token;
    private CancellationTokenSource m_cancellationSource;




    public bool IsBuffered { get; set; }
    public string AssociatedId { get; set; }
    public string ClientId { get; set; }

    public DCIClientMachinePlayback(ADCIMessage p_message, DCIClientSettings p_settings = null)
    {
      m_machineID = p_message.MachineID;
      m_machineName = p_message.MachineName;
      m_settings = p_settings;
      IDCIMessageProperties dciProp = p_message as IDCIMessageProperties;
      if (dciProp != null)
      {
        AssociatedId = dciProp.AssociatedId;
        ClientId = dciProp.ClientId;
      }
      // The queue, the flags and the cancellation source are all created here, so they are never
      // null right after construction.
      DCIClientEvents = new BlockingCollection<ADxDCIEvent>();
      IsInitialized = false;
      IsComplete = false;
      m_cancellationSource = new CancellationTokenSource();
    }

    /// <summary>
    /// Only a Playback message with the Request intent counts as a playback message.
    /// </summary>
    public bool IsPlaybackMessage(ADCIMessage p_msg)
    {
      return p_msg.MsgCategory == ADCIMessage.MessageType.Playback &&
        p_msg.MsgIntent == ADCIMessage.MessageIntent.Request;
    }

    public void Cancel()
    {
      m_cancellationSource.Cancel();
    }

    public bool IsBeingCancelled 
    { 
      get { return m_cancellationSource.IsCancellationRequested; } 
    }
  }
}
