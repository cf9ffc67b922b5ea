/*
 * Extends the 1.2 subscription update for 1.3 with optional tool offset and work offset name
 * lists, serialized at JSON orders 12 and 13.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class DataSubscriptionsUpdate : Versions.v1_2_0_0.Message.DataSubscriptionsUpdate
    {
        #region Variables
        /// <summary>
        /// Dropped from the JSON when null; being virtual, a derived message can override it.
        /// </summary>
        [JsonProperty(Order = 12, NullValueHandling = NullValueHandling.Ignore)]
        public virtual List<string> ToolOffsetList { get; set; }

        /// <summary>
        /// Same null handling as ToolOffsetList and written right after it by order.
        /// </summary>
        [JsonProperty(Order = 13, NullValueHandling = NullValueHandling.Ignore)]
        public virtual List<string> WorkOffsetList { get; set; }
        #endregion Variables


        /// <summary>
        /// Default request to stream, but used for updating streaming
        /// </summary>
        /// <param name="p_machineId"></param>
        /// <param name="p_machineName"></param>
        /// <param name="p_paths"></param>
        public DataSubscriptionsUpdate(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths) { }
    }
}
