/*
 * Requests a parameter file from a given machine and needs authentication and the
 * IntelligentExchange license. The intent is always Request. FilePath is marked JsonIgnore, so it
 * lives only on the object and never appears in the serialized message.
 */
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class ParameterFileRequest : ADCIMessage
    {
        public override MessageType MsgCategory => MessageType.ParameterFile;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.IntelligentExchange;
        public override DCIEventType EventType => DCIEventType.Request;

        [JsonIgnore]
        public string FilePath { get; set; }

        public ParameterFileRequest(string p_sFilePath, int p_machineId, string p_machineName) : base(MessageIntent.Request, p_machineId, p_machineName)
        {
            FilePath = p_sFilePath;
        }
    }
}
