/*
 * Adds tool offset and work offset string dictionaries to the v1_2_0_0 subscriptions path. Either
 * dictionary is written to JSON only when it holds at least one entry.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.Path
{
    [Serializable]
    public class DataSubscriptionsPath : v1_2_0_0.Message.Path.DataSubscriptionsPath
    {
        [JsonProperty(Order = 5, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> ToolOffsetList { get; set; }

        [JsonProperty(Order = 6, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> WorkOffsetList { get; set; }

        /// <summary>
        /// Newtonsoft.Json finds this method by its name. For a null list, null?.Count &gt; 0 is
        /// false, so a null list and an empty list both leave the property out.
        /// </summary>
        public virtual bool ShouldSerializeToolOffsetList()
        {
            return ToolOffsetList?.Count > 0;
        }

        public virtual bool ShouldSerializeWorkOffsetList()
        {
            return WorkOffsetList?.Count > 0;
        }
    }
}
