/*
 * Pairs a timestamp with a v1_0_0_0 message. PlaybackUpdate holds a list of these pairs as its
 * DataSubscriptionsUpdateData.
 */
namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    using Newtonsoft.Json;
    using Elleza.IXRORIO.Core;
    using static Elleza.IXRORIO.Core.LicenseEnums;
    using System;
    using v1_0_0_0_Message = Versions.v1_0_0_0.Message;

    [Serializable]
    public class PlaybackItem
    {
        public DateTimeOffset Timestamp { get; set; }

        public v1_0_0_0_Message.ADCIMessage Message { get; set; }
    }
}
