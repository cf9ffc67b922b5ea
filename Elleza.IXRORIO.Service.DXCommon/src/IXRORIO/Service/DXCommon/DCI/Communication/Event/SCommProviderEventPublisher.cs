/*
 * Process-wide publisher of communication events, reached through Instance, which lazily builds
 * one object with the protected constructor. PublishDCIMessage can log the message first, to the
 * equipment log when MachineID is positive and to debug otherwise, and then raises NewDCIMessage.
 * PublishFeedRateOverride always throws NotSupportedException, so nothing here raises
 * NewCommVariable.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System;
using static Elleza.DX.Common.Logging.LogHelper;
using Type = System.Type;

namespace Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Event
{
  public class SCommProviderEventPublisher : ICommProviderEventPublisher
  {

    public event EventHandler<CommVariableEventArgs> NewCommVariable;
    public event EventHandler<DCIMessageEventArgs> NewDCIMessage;

    public static SCommProviderEventPublisher Instance
    {
      get
      {
        return g_instance.Value;
      }
    }
    protected SCommProviderEventPublisher()
    {
    }

    public void PublishFeedRateOverride(string p_sEquipmentName, VPLCCommunicationProvider p_oProvider, Enum p_eVariableEnum, string p_sValue)
    {
      throw new NotSupportedException();
    }
    public void PublishDCIMessage (ADCIMessage p_dciMessage, string p_version, bool p_logPublish = true)
    {

      if(p_logPublish)
      {

        var sbLogPublish = new System.Text.StringBuilder();
        sbLogPublish.Append(String.Format("Publishing DCI message ID \"{0}\" as {1}", p_dciMessage.MessageId, p_dciMessage.Intent));
        if (p_dciMessage.MachineID > 0)
        {
          sbLogPublish.Append(" for equipment \"" + p_dciMessage.MachineName + "\"...");
          DXLogger.Equipment(sbLogPublish.ToString(), p_dciMessage.MachineID, LogHelper.EquipmentAppenderType.Verbose);
        }
        else
        {
          sbLogPublish.Append("...");
          DXLogger.Debug(sbLogPublish.ToString());
        }
      }

      // Copying the delegate first means a subscriber that unsubscribes between the null check and
      // the call cannot cause a NullReferenceException.
      var evt = NewDCIMessage; 
      if (evt != null)
      {
        evt(this, new DCIMessageEventArgs(p_dciMessage, p_version));
      }
    }
    /// <summary>
    /// Activator with nonPublic true calls the protected constructor. Lazy's default mode makes
    /// creation thread-safe, so only one instance is built.
    /// </summary>
    private static readonly Lazy<SCommProviderEventPublisher> g_instance =
      new Lazy<SCommProviderEventPublisher>(() =>
      Activator.CreateInstance(typeof(SCommProviderEventPublisher), true) as SCommProviderEventPublisher);
  }
}
