/*
 * Carries the current CNC line for a set of paths, with an intent chosen by the caller. It
 * requires authentication, maps to the Program event type and needs no license feature.
 */
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class CNCLine : ADCIMessage
    {
        #region Nested Types

        #endregion

        /// <summary>
        /// It derives directly from ADCIMessage, not ADCIRequestMessage, whose constructors fix the
        /// intent to Request; this message accepts any intent. A null list is omitted from the
        /// JSON.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 7)]
        public virtual IEnumerable<string> Paths { get; set; }

        /// <summary>
        /// Order 8 places it after Paths; a null line is omitted.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 8)]
        public string CurrentLine
        {
            get;
            set;
        }

        [JsonIgnore]
        public override MessageType MsgCategory
        {
            get { return MessageType.CNCLine; }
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
            get { return LicenseFeature.None; }
        }

        [JsonIgnore]
        public override DCIEventType EventType
        {
            get { return DCIEventType.Program; }
        }

        public CNCLine(MessageIntent p_intent, int p_machineId, string p_machineName, IEnumerable<string> p_paths) :
            base(p_intent, p_machineId, p_machineName)
        {
            Paths = p_paths;
        }

    }
}
