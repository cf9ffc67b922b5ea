/*
 * Makes the v1_2_0_0 PlaybackBuffered message available in v1_3_0_0. The constructor passes the
 * intent, machine id and name, string-to-strings filter and a v1_2_0_0 MessageResult unchanged to
 * the base.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using Newtonsoft.Json;
    using System;

    [Serializable]
    public class PlaybackBuffered : v1_2_0_0.Message.PlaybackBuffered
    {
        public PlaybackBuffered(
            MessageIntent p_intent,
            int p_machineId,
            string p_machineName,
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.IEnumerable<string>> p_filter,
            v1_2_0_0.Message.MessageResult p_msgResult) : base(p_intent, p_machineId, p_machineName, p_filter, p_msgResult)
        {
        }
    }
}
