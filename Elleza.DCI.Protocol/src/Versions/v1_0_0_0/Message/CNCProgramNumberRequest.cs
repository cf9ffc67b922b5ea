/*
 * Request message asking for a machine's CNC program number. It fixes the message category, marks
 * the reply as asynchronous, requires authentication and the DataSubscription license feature, and
 * passes the machine id, name and paths to ADCIRequestMessage.
 */
using System;
using System.Collections.Generic;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    /// <summary>
    /// Only members marked JsonProperty are serialized, and every such member must be present.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class CNCProgramNumberRequest : ADCIRequestMessage
    {
        #region Properties

        /* Inherited */

        public override ADCIMessage.MessageType MsgCategory { get { return ADCIMessage.MessageType.CNCProgramNumber; } }

        public override ADCIMessage.MessageResponseType MsgResponseType { get { return ADCIMessage.MessageResponseType.Asynchronous; } }

        public override Boolean RequiresAuthentication { get { return true; } }

        public override LicenseFeature LicenseFeature { get { return LicenseFeature.DataSubscription; } }

        /// <summary>
        /// The event type is Error, the same as in the matching response.
        /// </summary>
        public override DCIEventType EventType { get { return DCIEventType.Error; } }
        #endregion
        #region Construction
        public CNCProgramNumberRequest(Int32 p_machineId, String p_machineName, IEnumerable<String> p_paths) : base(p_machineId, p_machineName, p_paths)
        {
        }
        #endregion
    }
}
