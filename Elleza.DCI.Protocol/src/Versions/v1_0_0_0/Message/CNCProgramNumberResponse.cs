/*
 * Response message carrying CNC program numbers for one machine, grouped by path. It uses the
 * request's category, asynchronous reply type, authentication rule and DataSubscription license,
 * and holds its results in Paths.
 */
using System;
using System.Collections.Generic;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class CNCProgramNumberResponse : ADCIMessage
    {
        #region Properties

        /* Inherited */

        public override ADCIMessage.MessageType MsgCategory { get { return ADCIMessage.MessageType.CNCProgramNumber; } }

        public override ADCIMessage.MessageResponseType MsgResponseType { get { return ADCIMessage.MessageResponseType.Asynchronous; } }

        public override Boolean RequiresAuthentication { get { return true; } }

        public override LicenseFeature LicenseFeature { get { return LicenseFeature.DataSubscription; } }

        public override DCIEventType EventType { get { return DCIEventType.Error; } }        

        /// <summary>
        /// Written seventh in the JSON and left out when null, so a response with no results has no
        /// Paths key.
        /// </summary>
        [JsonProperty(Order = 7, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<CNCProgramPath> Paths { get; set; }
        #endregion
        #region Construction
        /// <summary>
        /// The intent is always Response, and p_paths is not passed on, so Paths stays null until a
        /// caller assigns it.
        /// </summary>
        public CNCProgramNumberResponse(Int32 p_machineId, String p_machineName, IEnumerable<String> p_paths) : base(ADCIMessage.MessageIntent.Response, p_machineId, p_machineName)
        {
        }
        #endregion
    }
}
