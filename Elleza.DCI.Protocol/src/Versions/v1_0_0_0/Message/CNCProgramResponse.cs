/*
 * A Response-intent message that returns CNC program data per path as CNCProgramPath items. It
 * requires authentication and maps to the Program license feature and the Program event type.
 */
using Newtonsoft.Json;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using System.Collections.Generic;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class CNCProgramResponse : ADCIMessage
    {
        #region Nested Types

        #endregion

        /// <summary>
        /// Order 9 puts this list after the base fields. The constructor leaves it null, so it is
        /// omitted from the JSON unless it is set afterwards.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 9)]
        public IEnumerable<CNCProgramPath> Paths { get; set; }

        /// <summary>
        /// Its category matches CNCProgramRequest, so only Intent tells the two apart on the wire.
        /// </summary>
        [JsonIgnore]
        public override MessageType MsgCategory
        {
            get { return MessageType.CNCProgram; }
        }

        [JsonIgnore]
        public override MessageResponseType MsgResponseType
        {
            get { return MessageResponseType.Asynchronous; }
        }

        [JsonIgnore]
        public override bool RequiresAuthentication
        {
            get { return true; }
        }

        [JsonIgnore]
        public override LicenseFeature LicenseFeature
        {
            get { return LicenseFeature.Program; }
        }

        [JsonIgnore]
        public override DCIEventType EventType
        {
            get { return DCIEventType.Program; }
        }

        public CNCProgramResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) :
            base(MessageIntent.Response, p_machineId, p_machineName)
        {
            
        }

    }
}
