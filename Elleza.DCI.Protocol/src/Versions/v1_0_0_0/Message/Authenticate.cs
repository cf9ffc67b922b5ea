/*
 * Sends a key in a Request-intent message of category Authenticate. Unlike CNCLine and the CNC
 * program and data subscription messages, it reports RequiresAuthentication as false. It maps to
 * no license feature and no event type.
 */
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class Authenticate : ADCIMessage
    {
        #region Nested Types


        #endregion

        /// <summary>
        /// NullValueHandling.Include writes "Key": null when the key is null, so the field always
        /// appears.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Include, Order = 7)]
        public string Key { get; set; }

        [JsonIgnore]
        public override MessageType MsgCategory
        {
            get { return MessageType.Authenticate; }
        }

        [JsonIgnore]
        public override MessageResponseType MsgResponseType
        {
            get { return MessageResponseType.Asynchronous; }
        }

        [JsonIgnore]
        public override bool RequiresAuthentication
        {
            get { return false; }
        }

        [JsonIgnore]
        public override LicenseFeature LicenseFeature
        {
            get { return LicenseFeature.None; }
        }

        [JsonIgnore]
        public override DCIEventType EventType
        {
            get { return DCIEventType.NONE; }
        }

        public Authenticate(string p_sKey) :
            base(MessageIntent.Request)
        {
            Key = p_sKey;
        }
    }
}
