/*
 * A response carrying parameter results grouped by ParameterResponsePath, needing authentication
 * and IntelligentExchange. The constructor sets only the Response intent and the machine identity.
 * Paths is assigned after construction and is written even when null.
 */
using Newtonsoft.Json;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class ParameterResponse : ADCIMessage
    {
        public override MessageType MsgCategory => MessageType.Parameter;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.IntelligentExchange;
        public override DCIEventType EventType => DCIEventType.Request;

        [JsonProperty(Order = 7)]
        public IEnumerable<ParameterResponsePath> Paths { get; set; }


        public ParameterResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(MessageIntent.Response, p_machineId, p_machineName)
        {
        }
    }
}
