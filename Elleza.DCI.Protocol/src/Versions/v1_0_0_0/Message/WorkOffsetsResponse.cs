/*
 * Asynchronous response carrying work offsets per path. The overrides fix its category, response
 * type, authentication need, license feature and event type, and the constructor marks it as a
 * response for the given machine id and name.
 */
using Newtonsoft.Json;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class WorkOffsetsResponse : ADCIMessage
    {
        #region API

        public override MessageType MsgCategory => MessageType.WorkOffsets;

        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;

        public override bool RequiresAuthentication => true;

        public override LicenseFeature LicenseFeature => LicenseFeature.XML_Interface;

        public override DCIEventType EventType => DCIEventType.Data_Exchange;

        #endregion API

        #region Msg Specific

        /// <summary>
        /// The constructor does not fill Paths; it stays null, and so out of the JSON, until the
        /// caller assigns it.
        /// </summary>
        [JsonProperty(Order = 7, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<WorkOffsetPath> Paths { get; set; }

        public WorkOffsetsResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) :
            base(MessageIntent.Response, p_machineId, p_machineName)
        {
        }

        #endregion Msg Specific
    }
}
