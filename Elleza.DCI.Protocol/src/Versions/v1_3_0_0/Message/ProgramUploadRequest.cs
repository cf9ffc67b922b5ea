/*
 * Defines a program upload request: a v1_0_0_0 ADCIMessage with Request intent and an asynchronous
 * reply, which needs authentication and the ProgramSwapper license feature. It carries a program
 * identifier, a format and the program text, all three set by the constructor.
 * ProgramUploadResponse shares its category and event type.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message;
    using Elleza.IXRORIO.Core;
    using static Elleza.IXRORIO.Core.LicenseEnums;
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using v1_0_0_0_Message = Versions.v1_0_0_0.Message;

    [Serializable]
    public class ProgramUploadRequest : v1_0_0_0_Message.ADCIMessage, IDCIMessageProperties
    {
        public override MessageType MsgCategory => MessageType.ProgramUpload;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.ProgramSwapper;

        public override int MachineID { get; set; }
        public override string MachineName { get; set; }
        public override DCIEventType EventType => DCIEventType.ProgramUpload;

        public string AssociatedId { get; set; }

        public string ClientId { get; set; }

        /// <summary>
        /// Written at order 8 and left out when null.
        /// </summary>
        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        public string ProgramIdentifier { get; set; }

        /// <summary>
        /// StringEnumConverter writes the format by text taken from its EnumMember value, Raw or
        /// Metadata, not as a number. This property is a non-nullable enum, so NullValueHandling
        /// never drops it.
        /// </summary>
        [JsonProperty(Order = 10, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ProgramFormats ProgramFormat { get; set; }

        /// <summary>
        /// The program text, written last at order 11 and left out when null.
        /// </summary>
        [JsonProperty(Order = 11, NullValueHandling = NullValueHandling.Ignore)]
        public string Program { get; set; }

        /// <summary>
        /// The JSON text comes from the EnumMember values, so renaming or reordering members leaves
        /// the wire form alone as long as those values stay the same. Raw, as the first member, is
        /// the default value 0.
        /// </summary>
        public enum ProgramFormats
        {
            [EnumMember(Value = "Raw")]
            [Description("Raw")]
            Raw,
            [EnumMember(Value = "Metadata")]
            [Description("Metadata")]
            Metadata
        }

        public ProgramUploadRequest(int p_machineId, string p_machineName, string p_programIdentifier, ProgramFormats p_programFormat, string p_program)
            : base(MessageIntent.Request, p_machineId, p_machineName)
        {
            this.ProgramIdentifier = p_programIdentifier;
            this.ProgramFormat = p_programFormat;
            this.Program = p_program;
        }
    }
}
