/*
 * An asynchronous error message that needs no authentication or license and carries a numeric code
 * and a text. Both constructors set Number to UnableToProcessRequest, so that is the only code
 * these constructors produce. The constructor that takes a request also copies the failed
 * request's machine identity, message id and endpoint.
 */
using Newtonsoft.Json;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class Error : ADCIMessage
    {
        public enum ProtocolError
        {
            UNKNOWN = 0,
            UnableToProcessRequest = 100, 
        }

        public override MessageType MsgCategory => MessageType.Error;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => false;
        public override LicenseFeature LicenseFeature => LicenseFeature.None;
        public override DCIEventType EventType => DCIEventType.Error;

        [JsonProperty(Order = 7)]
        public int Number { get; set; }

        [JsonProperty(Order = 8)]
        public string Message { get; set; }

        [JsonConstructor]
        public Error(MessageIntent p_intent, int p_machineId, string p_machineName, string p_message) : base(p_intent, p_machineId, p_machineName)
        {
            Number = (int)ProtocolError.UnableToProcessRequest;
            this.Message = p_message;
        }

        /// <summary>
        /// This constructor chains to the main one first, so MachineID, MachineName, Number and
        /// Message are set before it assigns OriginMessageId and RemoteEndpoint from the request
        /// that could not be processed.
        /// </summary>
        public Error(MessageIntent p_intent, ADCIMessage p_request, string p_message) : this(p_intent, p_request.MachineID, p_request.MachineName, p_message)
        {
            OriginMessageId = p_request.MessageId;
            RemoteEndpoint = p_request.RemoteEndpoint;
        }

    }
}
