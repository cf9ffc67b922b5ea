/*
 * Defines an asynchronous playback notification: a v1_0_0_0 ADCIMessage with a fixed
 * PlaybackUpdate category, Playback event type and Playback license feature, which needs
 * authentication. Besides the machine id and name, it carries an item ordinal, an items-complete
 * count and a list of timestamped messages. The constructor always sets the intent to Notification
 * and starts ItemsComplete at zero.
 */
namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    using System;
    using System.Collections.Generic;
    using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;
    using Elleza.IXRORIO.Core;
    using static Elleza.IXRORIO.Core.LicenseEnums;
    using Versions.v1_0_0_0.Message;
    using Newtonsoft.Json;

    [Serializable]
    public class PlaybackUpdate : Versions.v1_0_0_0.Message.ADCIMessage, IDCIMessageProperties
    {
        public override MessageType MsgCategory => MessageType.PlaybackUpdate;
        public override MessageResponseType MsgResponseType => MessageResponseType.Asynchronous;
        public override bool RequiresAuthentication => true;
        public override LicenseFeature LicenseFeature => LicenseFeature.Playback;

        public override int MachineID { get; set; }
        public override string MachineName { get; set; }
        public override DCIEventType EventType => DCIEventType.Playback;

        public string AssociatedId { get; set; }

        public string ClientId { get; set; }

        /// <summary>
        /// The ordinal is an int, and NullValueHandling.Ignore applies only to nulls, so it is
        /// always written, even when it is 0.
        /// </summary>
        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        public int ItemOrdinal { get; set; }

        /// <summary>
        /// Always serialized, like ItemOrdinal; a fresh instance writes 0 here because the
        /// constructor sets it.
        /// </summary>
        [JsonProperty(Order = 9, NullValueHandling = NullValueHandling.Ignore)]
        public int ItemsComplete { get; set; }

        /// <summary>
        /// A null list is left out of the JSON; an empty list is still written, as [].
        /// </summary>
        [JsonProperty(Order = 10, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<PlaybackItem> DataSubscriptionsUpdateData { get; set; }

        public PlaybackUpdate(int p_machineId, string p_machineName)
            : base(MessageIntent.Notification, p_machineId, p_machineName)
        {
            this.ItemsComplete = 0;
        }
    }
}
