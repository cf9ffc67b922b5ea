/*
 * Defines two messages that end data subscriptions: a Request-intent message naming a machine and
 * its paths, and a response built on StatusResponse. Both report category DataSubscriptionsStop,
 * require authentication, need no license feature and map to the Data event type.
 */
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    /// <summary>
    /// MsgResponseType is not overridden here, so its value comes from StatusResponse.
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

        /// <summary>
        /// Every instance passes true as StatusResponse's first argument, together with the machine
        /// and paths.
        /// </summary>
        public DataSubscriptionsStopResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) :
            base(true, p_machineId, p_machineName, p_paths)
        {

        }




    }

    /// <summary>
    /// Stop request. It names the machine, as the update did: the server finds the subscription by
    /// endpoint and machine.
    /// </summary>
    public class DataSubscriptionsStopRequest : ADCIRequestMessage
    {
        #region Nested Types

        #endregion

        /// <summary>
        /// Its category matches the response's, so Intent separates the two.
        /// </summary>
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

        [JsonIgnore]
        public override DCIEventType EventType
        {
            get { return DCIEventType.Data; }
        }

        /// <summary>
        /// The machine and paths go through ADCIRequestMessage, which fixes the intent to Request.
        /// </summary>
        public DataSubscriptionsStopRequest(int p_machineId, string p_machineName, IEnumerable<string> p_paths) :
            base(p_machineId, p_machineName, p_paths)
        {

        }
    }

}
