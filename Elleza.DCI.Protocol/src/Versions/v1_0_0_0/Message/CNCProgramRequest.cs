/*
 * Asks for a CNC program by a string identifier for a machine and its paths. It requires
 * authentication and maps to the Program license feature and the Program event type. Its category
 * is CNCProgram, the same as its response.
 */
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class CNCProgramRequest : ADCIRequestMessage
    {
        #region Nested Types

        #endregion

        /// <summary>
        /// A null identifier is left out of the JSON.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 7)]
        public string ProgramIdentifier { get; set; }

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

        /// <summary>
        /// ADCIRequestMessage's constructor sets the machine and Paths first; the identifier is
        /// assigned afterwards.
        /// </summary>
        public CNCProgramRequest(string p_sProgramId, int p_machineId, string p_machineName, IEnumerable<string> p_paths) :
            base(p_machineId, p_machineName, p_paths)

        {
            ProgramIdentifier = p_sProgramId;
        }

    }
}
