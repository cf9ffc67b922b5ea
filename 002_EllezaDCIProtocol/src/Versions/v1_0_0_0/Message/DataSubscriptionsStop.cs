using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    /// <summary>
    /// Acknowledgement of a stop. The true argument is passed to StatusResponse, and
    /// MsgResponseType comes from that base.
    /// </summary>
    public class DataSubscriptionsStopResponse : StatusResponse
    {
        #region Nested Types

        #endregion

        [JsonIgnore]
        public override MessageType MsgCategory
        {
            get { return MessageType.DataSubscriptionsStop; }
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
            get { return DCIEventType.Data; }
        }

        public DataSubscriptionsStopResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) :
            base(true, p_machineId, p_machineName, p_paths)
        {

        }




    }

    /// <summary>
    /// Stop request. MachineID and MachineName are hidden from the JSON, so only Intent, Type and
    /// Paths are sent.
    /// </summary>
    public class DataSubscriptionsStopRequest : ADCIRequestMessage
    {
        #region Nested Types

        #endregion

        [JsonIgnore]
        public override MessageType MsgCategory
        {
            get { return MessageType.DataSubscriptionsStop; }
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

        /// <summary>
        /// Overriding with JsonIgnore removes the property that the base would otherwise write at
        /// order 5.
        /// </summary>
        [JsonIgnore]
        public override int MachineID { get; set; }

        [JsonIgnore]
        public override string MachineName { get; set; }

        [JsonIgnore]
        public override DCIEventType EventType
        {
            get { return DCIEventType.Data; }
        }

        public DataSubscriptionsStopRequest(int p_machineId, string p_machineName, IEnumerable<string> p_paths) :
            base(p_machineId, p_machineName, p_paths)
        {

        }
    }

}
