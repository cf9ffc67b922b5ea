/*
 * Makes the v1_1_0_0 AssociatedId message available in v1_2_0_0. The parameterless constructor
 * sets the intent to Request.
 */
namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    using Newtonsoft.Json;
    using System;

    [Serializable]
    public class AssociatedId : Versions.v1_1_0_0.Message.AssociatedId
    {
        public AssociatedId() : this(MessageIntent.Request)
        {
        }

        public AssociatedId(MessageIntent p_intent) : base(p_intent)
        {
        }
    }
}
