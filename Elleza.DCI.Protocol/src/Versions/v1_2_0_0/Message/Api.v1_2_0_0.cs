/*
 * Defines the version 1.2 message and path types. Most of them subclass their version 1.1
 * counterparts and forward constructor arguments unchanged, so callers can use one namespace for a
 * whole protocol version. DiscreteData adds a block number and spindle load percentages, and
 * extends the merge used to combine samples, filtered by the caller's subscriptions. Four playback
 * messages derive directly from the version 1.0 message base. They share the same descriptors:
 * asynchronous, authenticated, Playback license feature and Playback event type. Playback and
 * PlaybackBuffered report outcomes through MessageResult, which holds a status and a reason.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    /// <summary>
    /// Version 1.1 discrete data plus a block number and a list of spindle load percentages.
    /// </summary>
    public class DiscreteData : v1_1_0_0.Message.DiscreteData
    {
        /// <summary>
        /// Include writes a null BlockNumber as an explicit null, so the key is always present in
        /// the JSON.
        /// </summary>
        [JsonProperty(Order = 31, NullValueHandling = NullValueHandling.Include)]
        public string BlockNumber { get; set; }

        [JsonProperty(Order = 32, NullValueHandling = NullValueHandling.Include)]
        public IEnumerable<string> SpindleLoadPercents { get; set; }

        /// <summary>
        /// Computed flag, so JsonIgnore keeps it out of the payload.
        /// </summary>
        [JsonIgnore]
        public override bool HasData
        {
            get
            {
                // Data exists if the base reports any, or if BlockNumber is non-empty, or if
                // SpindleLoadPercents has an element. For example, with base false, BlockNumber
                // null and loads ["45"], the result is true. With an empty loads list instead, it
                // is false.
                return base.HasData || (!String.IsNullOrEmpty(BlockNumber) || (SpindleLoadPercents != null && SpindleLoadPercents.Any()));
            }
        }

        /// <summary>
        /// Merges p_discrete into this instance. p_items limits which streamed fields are copied,
        /// and a null p_items accepts all of them. The base merge runs first, and then the two
        /// version 1.2 fields are handled.
        /// </summary>
        public override void AddDataFrom(v1_0_0_0.Message.DiscreteData p_discrete, IEnumerable<DCIStreamedDataSubscription> p_items = null)
        {
            base.AddDataFrom(p_discrete, p_items);

            // If p_discrete is an older DiscreteData, or null, the cast yields null and both
            // blocks below are skipped, so only the base merge applies.
            var discrete = p_discrete as DiscreteData;
            // A null or empty incoming block number never overwrites the current one.
            if (!String.IsNullOrEmpty(discrete?.BlockNumber))
            {
                if (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.BlockNumber))
                {
                    // The block number is replaced, not combined, so the last merged non-empty
                    // value wins.
                    this.BlockNumber = discrete.BlockNumber;
                }
            }

            // With a null source or null list, the null-conditional comparison is false, so
            // nothing is appended.
            if (discrete?.SpindleLoadPercents?.Count() > 0)
            {
                // Spindle loads are taken only when no filter is given or when the filter lists
                // SpindleLoads.
                if (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.SpindleLoads))
                {
                    // An empty list gives Concat a non-null source on the first merge.
                    if (this.SpindleLoadPercents == null)
                        this.SpindleLoadPercents = new List<string>();

                    // Appends in order: current ["40"] merged with ["55","60"] gives
                    // ["40","55","60"]. Concat is deferred, so each merge wraps another layer that
                    // is evaluated on enumeration.
                    this.SpindleLoadPercents = this.SpindleLoadPercents.Concat(discrete.SpindleLoadPercents);
                }
            }
        }
    }

    public class Equipment : v1_1_0_0.Message.Equipment
    {
        /// <summary>
        /// Licenses default to null and are passed to the base as given.
        /// </summary>
        public Equipment(int p_id, string p_name, List<v1_0_0_0.Message.License> p_licenses = null) : base(p_id, p_name, p_licenses) { }
    }

    public class Error : v1_1_0_0.Message.Error
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [JsonConstructor]
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public Error(v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent, int p_machineId, string p_machineName, string p_message) : base(p_intent, p_machineId, p_machineName, p_message)
        { }

        /// <summary>
        /// Builds the error from an existing message instead of separate machine fields.
        /// Deserialization uses the other constructor, marked JsonConstructor.
        /// </summary>
        public Error(v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent, v1_0_0_0.Message.ADCIMessage p_request, string p_message) : base(p_intent, p_request, p_message)
        { }
    }

    public class License : v1_1_0_0.Message.License
    {
    }

    /// <summary>
    /// Status plus optional text reason, carried as the Result of Playback and PlaybackBuffered.
    /// </summary>
    public class MessageResult
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public v1_0_0_0.Message.ADCIMessage.MessageResponseStatus Status { get; set; }

        /// <summary>
        /// A null reason is omitted from the JSON.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Reason { get; set; }
    }

    /// <summary>
    /// The version 1.2 name for the version 1.1 name/value pair, which can be passed wherever the
    /// version 1.1 type is expected.
    /// </summary>
    public class MessageResultValue : v1_1_0_0.Message.MessageResultValue
    {
    }

    /// <summary>
    /// Forwards machine id, name and paths to the version 1.1 base.
    /// </summary>
    public class MonitoredParameterUpdate : v1_1_0_0.Message.MonitoredParameterUpdate
    {
        public MonitoredParameterUpdate(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        {
        }
    }

    public class OffsetMeasurement : v1_1_0_0.Message.OffsetMeasurement
    {
    }

    public class OffsetSpindle : v1_1_0_0.Message.OffsetSpindle
    {
    }

    public class OffsetType : v1_1_0_0.Message.OffsetType
    {
    }

    public class Parameter : v1_1_0_0.Message.Parameter
    {
    }

    public class ParameterFileRequest : v1_1_0_0.Message.ParameterFileRequest
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public ParameterFileRequest(string p_sFilePath, int p_machineId, string p_machineName) : base(p_sFilePath, p_machineId, p_machineName)
        { }
    }

    public class ParameterFileResponse : v1_1_0_0.Message.ParameterFileResponse
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public ParameterFileResponse(string p_sFilePath, int p_machineId, string p_machineName) : base(p_sFilePath, p_machineId, p_machineName)
        { }
    }

    public class ParameterRequest : v1_1_0_0.Message.ParameterRequest
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public ParameterRequest(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        { }
    }

    public class ParameterResponse : v1_1_0_0.Message.ParameterResponse
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public ParameterResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        { }
    }


    public class Ping : v1_1_0_0.Message.Ping
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public Ping(v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent) : base(p_intent)
        { }
    }

    /// <summary>
    /// Asynchronous playback message that requires authentication and the Playback license feature.
    /// Beyond the machine fields, it carries an optional filter and an outcome.
    /// </summary>
    public class Playback : v1_0_0_0.Message.ADCIMessage, v1_1_0_0.Message.IDCIMessageProperties
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public Playback(v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent, int p_machineId, string p_machineName, Dictionary<string, IEnumerable<string>> p_filter, MessageResult p_msgResult) : base(p_intent, p_machineId, p_machineName)
        {
            // The filter and result are stored as the given references. Either one left null is
            // dropped from the serialized message.
            this.Filter = p_filter;
            this.Result = p_msgResult;
        }

        /// <summary>
        /// Playback, PlaybackBuffered, PlaybackBufferedUpdate and PlaybackStopRequest differ in
        /// this category value. They share the response type, authentication, license feature and
        /// event type.
        /// </summary>
        public override v1_0_0_0.Message.ADCIMessage.MessageType MsgCategory { get { return v1_0_0_0.Message.ADCIMessage.MessageType.Playback; } }

        public override v1_0_0_0.Message.ADCIMessage.MessageResponseType MsgResponseType { get { return v1_0_0_0.Message.ADCIMessage.MessageResponseType.Asynchronous; } }

        public override bool RequiresAuthentication { get { return true; } }

        public override LicenseEnums.LicenseFeature LicenseFeature { get { return LicenseEnums.LicenseFeature.Playback; } }

        #region Data Member
        /// <summary>
        /// Overriding with auto-properties gives this class its own backing storage for the machine
        /// id and name.
        /// </summary>
        public override int MachineID { get; set; }

        public override string MachineName { get; set; }

        public override DCIEventType EventType { get { return DCIEventType.Playback; } }

        public string AssociatedId { get; set; }

        public string ClientId { get; set; }

        /// <summary>
        /// Maps a string key to a list of string values. It is written at position 8 and omitted
        /// when null.
        /// </summary>
        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, IEnumerable<string>> Filter { get; set; }

        /// <summary>
        /// Written after the filter, at position 9, and omitted when null.
        /// </summary>
        [JsonProperty(Order = 9, NullValueHandling = NullValueHandling.Ignore)]
        public MessageResult Result { get; set; }
        #endregion
    }

    /// <summary>
    /// Notification sent for a machine during buffered playback. It carries a pack ordinal, a
    /// completed-pack count and the update items for that pack.
    /// </summary>
    public class PlaybackBufferedUpdate : v1_0_0_0.Message.ADCIMessage, v1_1_0_0.Message.IDCIMessageProperties
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public PlaybackBufferedUpdate(int p_machineId, string p_machineName) : base(v1_0_0_0.Message.ADCIMessage.MessageIntent.Notification, p_machineId, p_machineName)
        {
            // The count starts at zero for every newly constructed update.
            this.BufferPacksComplete = 0;
        }

        public override v1_0_0_0.Message.ADCIMessage.MessageType MsgCategory { get { return v1_0_0_0.Message.ADCIMessage.MessageType.PlaybackBufferedUpdate; } }

        public override v1_0_0_0.Message.ADCIMessage.MessageResponseType MsgResponseType { get { return v1_0_0_0.Message.ADCIMessage.MessageResponseType.Asynchronous; } }

        public override bool RequiresAuthentication { get { return true; } }

        public override LicenseEnums.LicenseFeature LicenseFeature { get { return LicenseEnums.LicenseFeature.Playback; } }

        #region Data Member
        public override int MachineID { get; set; }

        public override string MachineName { get; set; }

        public override DCIEventType EventType { get { return DCIEventType.Playback; } }

        public string AssociatedId { get; set; }

        public string ClientId { get; set; }

        /// <summary>
        /// The ordinal and count are written at positions 8 and 9, ahead of the update data at 10.
        /// </summary>
        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        public int BufferPackOrdinal { get; set; }

        [JsonProperty(Order = 9, NullValueHandling = NullValueHandling.Ignore)]
        public int BufferPacksComplete { get; set; }

        /// <summary>
        /// Null update data is omitted from the JSON.
        /// </summary>
        [JsonProperty(Order = 10, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<PlaybackItem> DataSubscriptionsUpdateData { get; set; }
        #endregion
    }

    /// <summary>
    /// Same shape as Playback (intent, machine, filter and MessageResult) but with the
    /// PlaybackBuffered category.
    /// </summary>
    public class PlaybackBuffered : v1_0_0_0.Message.ADCIMessage, v1_1_0_0.Message.IDCIMessageProperties
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public PlaybackBuffered(v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent, int p_machineId, string p_machineName, Dictionary<string, IEnumerable<string>> p_filter, MessageResult p_msgResult) : base(p_intent, p_machineId, p_machineName)
        {
            this.Filter = p_filter;
            this.Result = p_msgResult;
        }

        /// <summary>
        /// This category is what separates it from Playback, whose properties are otherwise
        /// identical.
        /// </summary>
        public override v1_0_0_0.Message.ADCIMessage.MessageType MsgCategory { get { return v1_0_0_0.Message.ADCIMessage.MessageType.PlaybackBuffered; } }

        public override v1_0_0_0.Message.ADCIMessage.MessageResponseType MsgResponseType { get { return v1_0_0_0.Message.ADCIMessage.MessageResponseType.Asynchronous; } }

        public override bool RequiresAuthentication { get { return true; } }

        public override LicenseEnums.LicenseFeature LicenseFeature { get { return LicenseEnums.LicenseFeature.Playback; } }

        #region Data Member
        public override int MachineID { get; set; }

        public override string MachineName { get; set; }

        public override DCIEventType EventType { get { return DCIEventType.Playback; } }

        public string AssociatedId { get; set; }

        public string ClientId { get; set; }

        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, IEnumerable<string>> Filter { get; set; }

        [JsonProperty(Order = 9, NullValueHandling = NullValueHandling.Ignore)]
        public MessageResult Result { get; set; }
        #endregion
    }

    /// <summary>
    /// Playback stop message that carries only the machine fields and the two identifier strings.
    /// Its constructor always sets Notification intent.
    /// </summary>
    public class PlaybackStopRequest : v1_0_0_0.Message.ADCIMessage, v1_1_0_0.Message.IDCIMessageProperties
    {
        public override v1_0_0_0.Message.ADCIMessage.MessageType MsgCategory { get { return v1_0_0_0.Message.ADCIMessage.MessageType.PlaybackStop; } }

        public override v1_0_0_0.Message.ADCIMessage.MessageResponseType MsgResponseType { get { return v1_0_0_0.Message.ADCIMessage.MessageResponseType.Asynchronous; } }

        public override bool RequiresAuthentication { get { return true; } }

        public override LicenseEnums.LicenseFeature LicenseFeature { get { return LicenseEnums.LicenseFeature.Playback; } }

        #region Data Member
        public override int MachineID { get; set; }

        public override string MachineName { get; set; }

        public override DCIEventType EventType { get { return DCIEventType.Playback; } }

        public string AssociatedId { get; set; }

        public string ClientId { get; set; }
        #endregion

        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public PlaybackStopRequest(int p_machineId, string p_machineName) : base(v1_0_0_0.Message.ADCIMessage.MessageIntent.Notification, p_machineId, p_machineName)
        { }
    }

    public class PollRateRequest : v1_1_0_0.Message.PollRateRequest
    {
        /// <summary>
        /// Poll rate, machine id and name are forwarded in that order.
        /// </summary>
        public PollRateRequest(int p_iPollRate, int p_machineId, string p_machineName) : base(p_iPollRate, p_machineId, p_machineName)
        { }
    }

    public class PositionData : v1_1_0_0.Message.PositionData
    {
    }

    public class PositionsRequest : v1_1_0_0.Message.PositionsRequest
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public PositionsRequest(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        { }
    }

    public class PositionsResponse : v1_1_0_0.Message.PositionsResponse
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public PositionsResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        { }
    }

    public class ProtocolVersions : v1_1_0_0.Message.ProtocolVersions
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public ProtocolVersions(v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent) : base(p_intent)
        { }
    }

    /// <summary>
    /// Version 1.2 result. Both constructors defer to the version 1.1 Result, so the intent is
    /// Notification either way.
    /// </summary>
    public class Result : v1_1_0_0.Message.Result
    {
        /// <summary>
        /// Parameterless constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public Result() : base()
        { }

        /// <summary>
        /// Accepts version 1.1 value entries. The version 1.2 MessageResultValue derives from that
        /// type, so a list of either fits.
        /// </summary>
        public Result(int p_machineId, string p_machineName, v1_0_0_0.Message.ADCIMessage.MessageResultType p_eResultType, IEnumerable<v1_1_0_0.Message.MessageResultValue> p_eResultValue) : base(p_machineId, p_machineName, p_eResultType, p_eResultValue)
        { }
    }

    /// <summary>
    /// Abstract base for version 1.2 status responses, forwarding to the version 1.1 base.
    /// </summary>
    public abstract class StatusResponse : v1_1_0_0.Message.StatusResponse
    {
        /// <summary>
        /// By default, machine info is excluded, the machine id is 0, and the name and paths are
        /// null.
        /// </summary>
        public StatusResponse(bool p_bIncludeMachineInfo = false, int p_iMachineId = 0, string p_sMachineName = null, IEnumerable<string> p_sPaths = null) : base(p_bIncludeMachineInfo, p_iMachineId, p_sMachineName, p_sPaths)
        {
        }
    }

    public class StatusResponseAuthenticate : v1_1_0_0.Message.StatusResponseAuthenticate
    {
        /// <summary>
        /// The same defaults as StatusResponse, minus paths, passed to the version 1.1 base.
        /// </summary>
        public StatusResponseAuthenticate(bool p_bIncludeMachineInfo = false, int p_iMachineId = 0, string p_sMachineName = null) : base(p_bIncludeMachineInfo, p_iMachineId, p_sMachineName)
        {
        }
    }

    public class StatusResponseDataSubscriptions : v1_1_0_0.Message.StatusResponseDataSubscriptions
    {
        /// <summary>
        /// Here all three values are required; no defaults are given.
        /// </summary>
        public StatusResponseDataSubscriptions(int p_iMachineId, string p_sMachineName, IEnumerable<string> p_sPaths) : base(p_iMachineId, p_sMachineName, p_sPaths)
        {
        }
    }

    public class SupportedMachines : v1_1_0_0.Message.SupportedMachines
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public SupportedMachines(v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent) : base(p_intent)
        { }
    }

    public class SystemVariableRequest : v1_1_0_0.Message.SystemVariableRequest
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public SystemVariableRequest(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        { }
    }

    public class SystemVariableResponse : v1_1_0_0.Message.SystemVariableResponse
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public SystemVariableResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        { }
    }

    public class ToolOffset : v1_1_0_0.Message.ToolOffset
    {
    }

    public class ToolOffsetsRequest : v1_1_0_0.Message.ToolOffsetsRequest
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public ToolOffsetsRequest(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        { }
    }

    public class ToolOffsetsResponse : v1_1_0_0.Message.ToolOffsetsResponse
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public ToolOffsetsResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        { }
    }

    public class VariableRequest : v1_1_0_0.Message.VariableRequest
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public VariableRequest(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        { }
    }

    public class VariableResponse : v1_1_0_0.Message.VariableResponse
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public VariableResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        { }
    }

    public class WorkOffset : v1_1_0_0.Message.WorkOffset
    {
    }

    public class WorkOffsetsRequest : v1_1_0_0.Message.WorkOffsetsRequest
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public WorkOffsetsRequest(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        { }
    }

    public class WorkOffsetsResponse : v1_1_0_0.Message.WorkOffsetsResponse
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public WorkOffsetsResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths)
        { }
    }

}

namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Path
{
    /// <summary>
    /// Each path type re-exposes its version 1.1 counterpart unchanged under the version 1.2
    /// namespace.
    /// </summary>
    public class CNCProgramPath : v1_1_0_0.Message.Path.CNCProgramPath
    {
    }

    public class DataSubscriptionsPath : v1_1_0_0.Message.Path.DataSubscriptionsPath
    {
    }

    public class ParameterRequestPath : v1_1_0_0.Message.Path.ParameterRequestPath
    {
    }

    public class ParameterResponsePath : v1_1_0_0.Message.Path.ParameterResponsePath
    {
    }

    public class PathBase : v1_1_0_0.Message.Path.PathBase
    {
    }

    public class PathInfo : v1_1_0_0.Message.Path.PathInfo
    {
    }

    public class PositionsPath : v1_1_0_0.Message.Path.PositionsPath
    {
    }

    public class SystemVariablePath : v1_1_0_0.Message.Path.SystemVariablePath
    {
    }

    public class ToolOffsetPath : v1_1_0_0.Message.Path.ToolOffsetPath
    {
    }

    public class VariablePath : v1_1_0_0.Message.Path.VariablePath
    {
    }

    public class WorkOffsetPath : v1_1_0_0.Message.Path.WorkOffsetPath
    {
    }

}
