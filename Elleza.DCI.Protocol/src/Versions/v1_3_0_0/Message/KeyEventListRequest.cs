/*
 * Defines a request for a key event list: a v1_0_0_0 ADCIMessage sent with Request intent,
 * answered asynchronously, needing authentication and the Playback license feature. Its only
 * payload is a filter that maps each string key to a sequence of string values, stored as passed
 * to the constructor.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using System;
    using Newtonsoft.Json;
    using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message;
    using Elleza.IXRORIO.Core;
    using static Elleza.IXRORIO.Core.LicenseEnums;

    using v1_0_0_0_Message = Versions.v1_0_0_0.Message;

    [Serializable]
    public class KeyEventListRequest : v1_0_0_0_Message.ADCIMessage, IDCIMessageProperties
    {
        public override MessageType MsgCategory => MessageType.KeyEventList;

        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;

        public override bool RequiresAuthentication => true;

        public override LicenseFeature LicenseFeature => LicenseFeature.Playback;

        public override int MachineID { get; set; }

        public override string MachineName { get; set; }

        public override DCIEventType EventType => DCIEventType.KeyEventList;

        public string AssociatedId { get; set; }

        public string ClientId { get; set; }

        /// <summary>
        /// Written at order 8 and left out of the JSON when null; an empty dictionary is still
        /// written, as {}.
        /// </summary>
        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.IEnumerable<string>> Filter { get; set; }

        public KeyEventListRequest(int p_machineId, string p_machineName,
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.IEnumerable<string>> p_filter)
            : base(MessageIntent.Request, p_machineId, p_machineName)
        {
            this.Filter = p_filter;
        }
    }
}
