/*
 * Asks for a new poll rate on a machine and needs authentication and DataExchange. The constructor
 * fixes the Request intent and stores the rate as given. Any int, including zero or a negative
 * value, is accepted and written at Order 7. The EventType is Notification.
 */
using Newtonsoft.Json;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class PollRateRequest : ADCIMessage
    {
        public override MessageType MsgCategory => MessageType.PollRateUpdate;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.DataExchange;
        public override DCIEventType EventType => DCIEventType.Notification;

        [JsonProperty(Order = 7)]
        public int PollRate { get; set; }

        public PollRateRequest(int p_iPollRate, int p_machineId, string p_machineName) : base(MessageIntent.Request, p_machineId, p_machineName)
        {
            PollRate = p_iPollRate;
        }
    }
}
