/*
 * Bundles a path's subscribed data as discrete values and three string-to-string maps. Newtonsoft
 * calls each ShouldSerialize method before writing the matching property, so empty parts are left
 * out of the JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path
{
    public class DataSubscriptionsPath : PathBase
    {
        #region API

        [JsonProperty(Order = 2, NullValueHandling = NullValueHandling.Ignore)]
        public DiscreteData Discrete { get; set; }

        [JsonProperty(Order = 3, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> MacroVariables { get; set; }

        [JsonProperty(Order = 4, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> SystemVariables { get; set; }

        [JsonProperty(Order = 5, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> Parameters { get; set; }

        /// <summary>
        /// Discrete is written only when it exists and reports HasData; otherwise it is dropped.
        /// </summary>
        public virtual bool ShouldSerializeDiscrete() => Discrete != null && Discrete.HasData;

        /// <summary>
        /// For a null map, null &gt; 0 is false, so both a null and an empty map are omitted.
        /// </summary>
        public virtual bool ShouldSerializeMacroVariables() => MacroVariables?.Count > 0;

        public virtual bool ShouldSerializeSystemVariables() => SystemVariables?.Count > 0;

        public virtual bool ShouldSerializeParameters() => Parameters?.Count > 0;

        #endregion API
    }
}
