/*
 * Base for request messages. Every constructor fixes the intent to Request and may also set the
 * machine and a list of paths.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public abstract class ADCIRequestMessage : ADCIMessage
    {
        /// <summary>
        /// A null Paths is omitted from the JSON.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 7)]
        public virtual IEnumerable<string> Paths { get; set; }

        public ADCIRequestMessage() : base(MessageIntent.Request)
        {

        }


        public ADCIRequestMessage(int p_machineId, string p_machineName) : 
            base(MessageIntent.Request, p_machineId, p_machineName)
        {

        }

        public ADCIRequestMessage(int p_machineId, string p_machineName, IEnumerable<string> p_paths) :
            base(MessageIntent.Request, p_machineId, p_machineName)
        {
            Paths = p_paths;
        }

    }
}
