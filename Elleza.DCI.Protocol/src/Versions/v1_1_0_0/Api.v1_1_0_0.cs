/*
 * Defines the version 1.1 protocol entry point and message types, mostly built on the version 1.0
 * classes. New messages derive from v1_0_0_0.Message.ADCIMessage and override its descriptor
 * properties (category, response type, authentication, license feature and event type). Those
 * fixed values, together with the properties serialized through Json.NET ordering attributes,
 * describe each message. AssociatedId issues a fresh identifier only when it is built as a
 * response. Result carries a typed outcome plus a list of name/value pairs built from
 * MessageResultValue. The CNC program number messages add AssociatedId and ClientId to their
 * version 1.0 bases.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0
{
    /// <summary>
    /// TCP protocol for version 1.1, which keeps all version 1.0 behaviour and only passes the
    /// given version up to the base.
    /// </summary>
    public class DCITCPProtocol : v1_0_0_0.DCITCPProtocol
    {
        public DCITCPProtocol(Version p_oVersion) : base(p_oVersion)
        { }
    }
}

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Asynchronous message that requires authentication and carries a single identifier string.
    /// The identifier is filled in by the responding side.
    /// </summary>
    public class AssociatedId : v1_0_0_0.Message.ADCIMessage
    {
        /// <summary>
        /// Constructor used by serializer without jsonconstructor
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public AssociatedId() : this(v1_0_0_0.Message.ADCIMessage.MessageIntent.Request) { }

        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public AssociatedId(v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent) : base(p_intent) {
            // Only a Response gets a new value: a Guid in its default format with the four hyphens
            // removed, which leaves 32 lowercase hex characters.
            if (p_intent == v1_0_0_0.Message.ADCIMessage.MessageIntent.Response)
                Identifier = Guid.NewGuid().ToString().Replace("-", "");
        }


        public override v1_0_0_0.Message.ADCIMessage.MessageType MsgCategory { get { return v1_0_0_0.Message.ADCIMessage.MessageType.AssociatedId; } }

        public override v1_0_0_0.Message.ADCIMessage.MessageResponseType MsgResponseType { get { return v1_0_0_0.Message.ADCIMessage.MessageResponseType.Asynchronous; } }

        public override bool RequiresAuthentication { get { return true; } }

        public override LicenseEnums.LicenseFeature LicenseFeature { get { return LicenseEnums.LicenseFeature.Basic; } }

        public override DCIEventType EventType { get { return DCIEventType.AssociatedId; } }

        /// <summary>
        /// A null Identifier, as on a request, is left out of the JSON entirely instead of being
        /// written as null.
        /// </summary>
        [JsonProperty(Order = 6, NullValueHandling = NullValueHandling.Ignore)]
        public string Identifier { get; set; }
    }

    /// <summary>
    /// The version 1.0 program number request plus AssociatedId and ClientId, with every
    /// constructor argument passed unchanged to the base.
    /// </summary>
    public class CNCProgramNumberRequest : v1_0_0_0.Message.CNCProgramNumberRequest, IDCIMessageProperties
    {
        public string AssociatedId { get; set; }

        public string ClientId { get; set; }

        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public CNCProgramNumberRequest(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        { }
    }

    public class CNCProgramNumberResponse : v1_0_0_0.Message.CNCProgramNumberResponse, IDCIMessageProperties
    {
        public string AssociatedId { get; set; }

        public string ClientId { get; set; }

        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public CNCProgramNumberResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        { }
    }

    /// <summary>
    /// One name/value pair, used as an entry in Result.ResultValue.
    /// </summary>
    public class MessageResultValue
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// Groups offset measurements under one spindle name. The spindle is written first and the
    /// measurements second.
    /// </summary>
    public class OffsetSpindle
    {
        [JsonProperty(Order = 1)]
        public string Spindle { get; set; }

        /// <summary>
        /// A null Measurements list is left out of the output rather than written as null.
        /// </summary>
        [JsonProperty(Order = 2, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<v1_0_0_0.Message.OffsetMeasurement> Measurements { get; set; }
    }

    public class ProtocolVersions : v1_0_0_0.Message.ProtocolVersions
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public ProtocolVersions(v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent) : base(p_intent)
        { }
    }

    /// <summary>
    /// Asynchronous message that requires authentication and reports an outcome for a machine as a
    /// result type plus a list of values.
    /// </summary>
    public class Result : v1_0_0_0.Message.ADCIMessage, IDCIMessageProperties
    {
        /// <summary>
        /// Parameterless constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public Result() : base(v1_0_0_0.Message.ADCIMessage.MessageIntent.Notification)
        { }

        /// <summary>
        /// Chains to the parameterless constructor first, so the intent is set before the machine
        /// and result data are assigned.
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public Result(int p_machineId, string p_machineName, v1_0_0_0.Message.ADCIMessage.MessageResultType p_eResultType, IEnumerable<MessageResultValue> p_eResultValue) : this()
        {
            MachineID = p_machineId;
            MachineName = p_machineName;
            ResultType = p_eResultType;
            ResultValue = p_eResultValue;
        }

        public override v1_0_0_0.Message.ADCIMessage.MessageType MsgCategory { get { return v1_0_0_0.Message.ADCIMessage.MessageType.Result; } }

        public override v1_0_0_0.Message.ADCIMessage.MessageResponseType MsgResponseType { get { return v1_0_0_0.Message.ADCIMessage.MessageResponseType.Asynchronous; } }

        public override bool RequiresAuthentication { get { return true; } }

        public override LicenseEnums.LicenseFeature LicenseFeature { get { return LicenseEnums.LicenseFeature.Basic; } }

        public override DCIEventType EventType { get { return DCIEventType.AssociatedId; } }

        public string AssociatedId { get; set; }

        public string ClientId { get; set; }

        /// <summary>
        /// The converter writes the enum member name instead of its numeric value.
        /// </summary>
        [JsonProperty(Order = 7)]
        [JsonConverter(typeof(StringEnumConverter))]
        public v1_0_0_0.Message.ADCIMessage.MessageResultType ResultType { get; set; }

        [JsonProperty(Order = 8)]
        public IEnumerable<MessageResultValue> ResultValue { get; set; }
    }
}
