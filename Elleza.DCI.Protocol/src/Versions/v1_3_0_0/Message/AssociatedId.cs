/*
 * Carries the 1.2 AssociatedId message into the 1.3 namespace without changes.
 */
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class AssociatedId : Versions.v1_2_0_0.Message.AssociatedId
    {
        /// <summary>
        /// Without an argument the intent defaults to Request.
        /// </summary>
        public AssociatedId() : this(v1_0_0_0.Message.ADCIMessage.MessageIntent.Request) { }
        public AssociatedId(v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent) : base(p_intent) { }
    }
}
