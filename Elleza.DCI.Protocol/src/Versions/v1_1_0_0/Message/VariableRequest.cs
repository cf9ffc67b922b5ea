/*
 * Version 1.1 request for variable values, built directly on ADCIRequestMessage rather than on a
 * 1.0 variable message. It is asynchronous, needs authentication and the DataSubscription license,
 * and takes the names to read in Variables.
 */
using System;
using System.Collections.Generic;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class VariableRequest : Versions.v1_0_0_0.Message.ADCIRequestMessage, IDCIMessageProperties
    {
        #region Properties

        public override Versions.v1_0_0_0.Message.ADCIMessage.MessageType MsgCategory { get { return Versions.v1_0_0_0.Message.ADCIMessage.MessageType.Variable; } }
        public override Versions.v1_0_0_0.Message.ADCIMessage.MessageResponseType MsgResponseType { get { return Versions.v1_0_0_0.Message.ADCIMessage.MessageResponseType.Asynchronous; } }
        public override Boolean RequiresAuthentication { get { return true; } }
        public override LicenseFeature LicenseFeature { get { return LicenseFeature.DataSubscription; } }
        public override DCIEventType EventType { get { return DCIEventType.Error; } }
        /// <summary>
        /// MachineID and MachineName are overridden as plain auto-properties, so this class holds
        /// its own storage for them.
        /// </summary>
        public override Int32 MachineID { get; set; }
        public override String MachineName { get; set; }


        /// <summary>
        /// Written eighth and, because ItemRequired is Always, required when writing and when
        /// reading; the constructor does not fill it.
        /// </summary>
        [JsonProperty(Order = 8)]
        public List<String> Variables { get; set; }

        /// <summary>
        /// These two have no JsonProperty, so opt-in serialization skips them.
        /// </summary>
        public string AssociatedId { get; set; }
        public string ClientId { get; set; }

        #endregion
        #region Construction

        public VariableRequest(Int32 p_machineId, String p_machineName, IEnumerable<String> p_paths)
            : base(p_machineId, p_machineName, p_paths)
        {
        }
        #endregion
    }
}
