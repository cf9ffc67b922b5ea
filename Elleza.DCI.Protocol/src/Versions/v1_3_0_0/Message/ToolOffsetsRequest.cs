/*
 * Adds a string list of tool offsets to the v1_2_0_0 tool offsets request. The base constructor
 * receives the machine id, name and paths first, and the list is assigned afterwards.
 */
namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    using Newtonsoft.Json;
    using System;

    [Serializable]
    public class ToolOffsetsRequest : v1_2_0_0.Message.ToolOffsetsRequest
    {
        /// <summary>
        /// Written at order 8 and left out of the JSON when null; an empty list is still written.
        /// It is virtual, so subclasses can override it.
        /// </summary>
        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        public virtual System.Collections.Generic.IEnumerable<string> ToolOffsetList { get; set; }

        public ToolOffsetsRequest(
            int p_machineId,
            string p_machineName,
            System.Collections.Generic.IEnumerable<string> p_paths,
            System.Collections.Generic.IEnumerable<string> p_toolOffsetList
            ) :

            base(p_machineId, p_machineName, p_paths)
        {
            this.ToolOffsetList = p_toolOffsetList;
        }
    }
}
