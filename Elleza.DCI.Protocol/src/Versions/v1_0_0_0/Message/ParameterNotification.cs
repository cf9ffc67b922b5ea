/*
 * An asynchronous notification of a single parameter value that needs authentication and
 * DataExchange. The constructor fixes the intent to Notification and sets only the machine
 * identity. Parameter and Value are assigned afterwards: Value is omitted from the JSON when null,
 * but Parameter is written even if it is null.
 */
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class ParameterNotification : ADCIMessage
    {
        public override MessageType MsgCategory => MessageType.Parameter;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.DataExchange;
        public override DCIEventType EventType => DCIEventType.Notification;

        [JsonProperty(Order = 7)]
        public string Parameter { get; set; }

        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        public string Value { get; set; }

        public ParameterNotification(int p_machineId, string p_machineName) : base(MessageIntent.Notification, p_machineId, p_machineName)
        {
        }
    }
}
