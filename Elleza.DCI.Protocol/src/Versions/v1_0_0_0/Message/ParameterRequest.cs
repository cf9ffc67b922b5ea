/*
 * Requests parameters from a machine and needs authentication and IntelligentExchange. It is built
 * on ADCIRequestMessage from a machine id, a machine name and paths. Parameters is set after
 * construction and, unlike in MonitoredParameterUpdate, is written to the JSON even when null.
 */
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class ParameterRequest : ADCIRequestMessage
    {
        public override MessageType MsgCategory => MessageType.Parameter;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.IntelligentExchange;
        public override DCIEventType EventType => DCIEventType.Request;

        [JsonProperty(Order = 8)]
        public List<Parameter> Parameters { get; set; }


        public ParameterRequest(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        {
        }
    }
}
