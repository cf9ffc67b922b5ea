/*
 * An asynchronous parameter message that needs authentication and the DataExchange license. It is
 * built from a machine id, a machine name and paths through the ADCIRequestMessage constructor and
 * adds nothing to that step. Parameters is assigned after construction and is left out of the JSON
 * while it is null.
 */
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class MonitoredParameterUpdate : ADCIRequestMessage
    {
        public override MessageType MsgCategory => MessageType.Parameter;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.DataExchange;
        public override DCIEventType EventType => DCIEventType.General;

        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        public List<Parameter> Parameters { get; set; }


        public MonitoredParameterUpdate(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        {
        }
    }
}
