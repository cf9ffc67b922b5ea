using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;
using System;
using System.ComponentModel;
using System.Net;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public abstract class ADCIMessage : IDCIMessageProperties
    {
        #region Nested Types 

        /// <summary>
        /// The bit values 1, 2, 4 and 8 let intents combine; because of [Flags], Request|Response
        /// (3) prints as "Request, Response" through Intent.
        /// </summary>
        [Flags]
        public enum MessageIntent
        {
            Request = 1 << 0,
            Response = 1 << 1,
            Notification = 1 << 2,
            Update = 1 << 3
        }

        /// <summary>
        /// Type writes the member name, so renaming a member changes the wire text. Description
        /// gives a display label, which is blank for many members, and CNCProgram and
        /// CNCProgramNumber share "CNC Program".
        /// </summary>
        public enum MessageType
        {
            [Description("")]
            SupportedMachines,

            [Description("")]
            CNCLine,

            [DCISourceDefault(DCISources.EXTERN)]
            [Description("CNC Program")]
            CNCProgram,

            [DCISourceDefault(DCISources.EXTERN)]
            [Description("CNC Program")]
            CNCProgramNumber,

            [DCISourceDefault(DCISources.EXTERN)]
            [Description("Parameters")]
            Parameter,

            [DCISourceDefault(DCISources.EXTERN)]
            [Description("Parameter File")]
            ParameterFile,

            [DCISourceDefault(DCISources.EXTERN)]
            [Description("System Variables")]
            SystemVariable,

            [Description("")]
            Error,

            [Description("")]
            Ping,

            [Description("")]
            Authenticate,

            [Description("")]
            DataSubscriptionsUpdate,

            [Description("")]
            PollRateUpdate,

            [DCISourceDefault(DCISources.EXTERN)]
            [Description("Axis Positions")]
            Positions,

            [DCISourceDefault(DCISources.EXTERN)]
            [Description("Work Offsets")]
            WorkOffsets,

            [DCISourceDefault(DCISources.EXTERN)]
            [Description("Tool Offsets")]
            ToolOffsets,

            [DCISourceDefault(DCISources.EXTERN)]
            [Description("System Info")]
            SysInfo,

            [Description("")]
            DataSubscriptionsStop,

            [Description("")]
            AssociatedId,

            [Description("")]
            Result,

            [Description("Variable")]
            [DCISourceDefault(DCISources.EXTERN)]
            Variable,

            [Description("")]
            ProtocolVersions,

            [Description("")]
            Playback,

            [Description("")]
            PlaybackStop,

            [Description("")]
            PlaybackBuffered,

            [Description("")]
            PlaybackBufferedUpdate,

            [Description("")]
            PlaybackUpdate,

            [Description("")]
            KeyEventList,

            [Description("")]
            ProgramUpload,

            [Description("")]
            LogicalAlarm,
        }

        public enum MessageResponseType
        {
            Asynchronous,
            Synchronous
        }
        public enum MessageResponseStatus
        {
            Failure,
            Success
        }

        public enum MessageResultType
        {
            /// <summary>
            /// EnumMember gives the wire name "Precheck", with a lowercase c, to serializers that
            /// honour it.
            /// </summary>
            [Description("Precheck")]
            [System.Runtime.Serialization.EnumMember(Value = "Precheck")]
            PreCheck,

            [Description("OfflinePrecheck")]
            [System.Runtime.Serialization.EnumMember(Value = "OfflinePrecheck")]
            OfflinePreCheck

        }

        #endregion

        #region Json Properties
        
        /// <summary>
        /// Intent is computed from MsgIntent on every read, so it has no setter. Orders 1 and 2 put
        /// Intent and Type ahead of the other fields.
        /// </summary>
        [JsonProperty(Order = 1)]
        public string Intent
        {
            get { return MsgIntent.ToString(); }
        }

        [JsonProperty(Order = 2)]
        public string Type
        {
            // Returns the subclass's category name, e.g. "CNCProgram"; a request and a response of
            // one kind share it and differ only in Intent.
            get { return this.MsgCategory.ToString(); }
        }

        /// <summary>
        /// An int is never null, so NullValueHandling has no effect here.
        /// DefaultValueHandling.Ignore drops a MachineID of 0 from the JSON.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore, Order = 5)]
        public virtual int MachineID { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 6)]
        public virtual string MachineName { get; set; }

        #endregion

        #region Non Json Properties
        [JsonIgnore]
        public MessageIntent MsgIntent { get; set; }

        [JsonIgnore]
        public abstract MessageType MsgCategory { get; }
        
        [JsonIgnore]
        public abstract MessageResponseType MsgResponseType { get; }

        /// <summary>
        /// These abstract getters return a fixed value per subclass, and like every JsonIgnore
        /// member they are never written to JSON.
        /// </summary>
        [JsonIgnore]
        public abstract bool RequiresAuthentication { get; }

        /// <summary>
        /// Each constructor assigns a new Guid here; neither constructor sets OriginMessageId.
        /// </summary>
        [JsonIgnore]
        public Guid MessageId { get; set; }

        [JsonIgnore]
        public Guid OriginMessageId { get; set; }

        [JsonIgnore]
        public EndPoint RemoteEndpoint { get; set; }

        [JsonIgnore]
        public abstract LicenseFeature LicenseFeature { get; }

        [JsonIgnore]
        public abstract DCIEventType EventType { get; }

        #endregion

        /// <summary>
        /// Every constructor runs this one, so each instance gets its own MessageId and intent. The
        /// machine fields stay 0 and null, and the JSON settings then omit both.
        /// </summary>
        public ADCIMessage(MessageIntent p_intent)
        {
            this.MessageId = Guid.NewGuid();
            this.MsgIntent = p_intent;

        }

        /// <summary>
        /// Chains to the intent-only constructor first, so the MessageId is set before the machine
        /// fields.
        /// </summary>
        public ADCIMessage(MessageIntent p_intent, int p_machineId, string p_machineName) : 
            this(p_intent)
        {
            this.MachineID = p_machineId;
            this.MachineName = p_machineName;
        }

        /// <summary>
        /// The output is, for example, "Type: Request Request: CNCProgram".
        /// </summary>
        public override string ToString()
        {
            return "Type: " + Intent + " Request: " + Type;
        }
    }
}
