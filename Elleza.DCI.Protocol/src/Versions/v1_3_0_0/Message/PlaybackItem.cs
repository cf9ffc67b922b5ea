/*
 * Makes the v1_2_0_0 timestamp-and-message PlaybackItem available in v1_3_0_0.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using Newtonsoft.Json;
    using System;

    [Serializable]
    public class PlaybackItem : v1_2_0_0.Message.PlaybackItem
    {
    }
}
