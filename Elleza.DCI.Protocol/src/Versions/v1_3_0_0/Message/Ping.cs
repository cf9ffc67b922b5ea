/*
 * Makes the v1_2_0_0 Ping available in v1_3_0_0, passing the intent to the base.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using Newtonsoft.Json;
    using System;

    [Serializable]
    public class Ping : v1_2_0_0.Message.Ping
    {
        public Ping(MessageIntent p_intent) : base(p_intent)
        {
        }
    }
}
