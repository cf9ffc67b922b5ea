/*
 * Defines the reply to a program upload: a v1_0_0_0 ADCIMessage with Response intent. It shares
 * the ProgramUpload category and event type, the ProgramSwapper license feature and the need for
 * authentication with the request. Its only payload is a result status, set by the constructor.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message;
    using Elleza.IXRORIO.Core;
    using static Elleza.IXRORIO.Core.LicenseEnums;
    using v1_0_0_0_Message = Versions.v1_0_0_0.Message;

    [Serializable]
    public class ProgramUploadResponse : v1_0_0_0_Message.ADCIMessage, IDCIMessageProperties
    {
        public override MessageType MsgCategory => MessageType.ProgramUpload;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.ProgramSwapper;

        public override int MachineID { get; set; }
        public override string MachineName { get; set; }
        public override DCIEventType EventType => DCIEventType.ProgramUpload;

        public string AssociatedId { get; set; }

        public string ClientId { get; set; }

        /// <summary>
        /// StringEnumConverter writes the status by name, not number. As a non-nullable enum it is
        /// always serialized, so NullValueHandling.Ignore never removes it.
        /// </summary>
        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public MessageResponseStatus Result { get; set; }

        public ProgramUploadResponse(int p_machineId, string p_machineName,
            MessageResponseStatus p_result)
            : base(MessageIntent.Response, p_machineId, p_machineName)
        {
            this.Result = p_result;
        }
    }
}
