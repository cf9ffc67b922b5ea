/*
 * A response carrying machine positions grouped by PositionsPath, needing authentication and
 * IntelligentExchange. The constructor fixes the Response intent and the machine identity, and
 * MachineID and MachineName are this class's own auto-properties. Paths is assigned after
 * construction and is written even when null. The EventType is Request.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class PositionsResponse : ADCIMessage
    {
        public override MessageType MsgCategory => MessageType.Positions;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.IntelligentExchange;

        public override int MachineID { get; set; }
        public override string MachineName { get; set; }
        public override DCIEventType EventType => DCIEventType.Request;

        [JsonProperty(Order = 7)]
        public IEnumerable<PositionsPath> Paths { get; set; }


        public PositionsResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(MessageIntent.Response, p_machineId, p_machineName)
        {
        }
    }
}
