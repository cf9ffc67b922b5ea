/*
 * A response with a machine's model, machine type and per-path info, needing authentication but no
 * license. The constructor sets only the Response intent and the machine identity. The three
 * fields are filled in later, are virtual and may be overridden, and each is dropped from the JSON
 * while null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class SystemInfoResponse : ADCIMessage
    {
        public override MessageType MsgCategory => MessageType.SysInfo;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.None;
        public override DCIEventType EventType => DCIEventType.Request;

        [JsonProperty(Order = 7, NullValueHandling = NullValueHandling.Ignore)]
        public virtual string Model { get; set; }

        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        public virtual string MachineType { get; set; }

        [JsonProperty(Order = 9, NullValueHandling = NullValueHandling.Ignore)]
        public virtual IEnumerable<PathInfo> PathInfo { get; set; }


        public SystemInfoResponse(int p_machineId, string p_machineName) : base(MessageIntent.Response, p_machineId, p_machineName)
        {
        }
    }
}
