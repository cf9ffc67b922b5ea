/*
 * Version 1.1 response carrying variable values for each path as VariablePath items. It is built
 * directly on ADCIMessage, with the same category, asynchronous reply, authentication rule and
 * license as VariableRequest.
 */
using System;
using System.Collections.Generic;
using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path;
using Newtonsoft.Json;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class VariableResponse : Versions.v1_0_0_0.Message.ADCIMessage, IDCIMessageProperties
    {
        #region Properties

        public override Versions.v1_0_0_0.Message.ADCIMessage.MessageType MsgCategory { get { return Versions.v1_0_0_0.Message.ADCIMessage.MessageType.Variable; } }
        public override Versions.v1_0_0_0.Message.ADCIMessage.MessageResponseType MsgResponseType { get { return Versions.v1_0_0_0.Message.ADCIMessage.MessageResponseType.Asynchronous; } }
        public override Boolean RequiresAuthentication { get { return true; } }
        public override LicenseFeature LicenseFeature { get { return LicenseFeature.DataSubscription; } }
        public override DCIEventType EventType { get { return DCIEventType.Error; } }
        /// <summary>
        /// These auto-property overrides give this class its own MachineID and MachineName storage.
        /// </summary>
        public override Int32 MachineID { get; set; }
        public override String MachineName { get; set; }

        /// <summary>
        /// Written seventh and left out when null.
        /// </summary>
        [JsonProperty(Order = 7, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<VariablePath> Paths { get; set; }

        /// <summary>
        /// These two have no JsonProperty, so opt-in serialization skips them.
        /// </summary>
        public string AssociatedId { get; set; }
        public string ClientId { get; set; }

        #endregion
        #region Construction

        /// <summary>
        /// The intent is always Response, and p_paths is not used, so Paths starts null and is left
        /// out of the JSON until set.
        /// </summary>
        public VariableResponse(Int32 p_machineId, String p_machineName, IEnumerable<String> p_paths)
            : base(MessageIntent.Response, p_machineId, p_machineName)
        {
        }
        #endregion
    }
}
