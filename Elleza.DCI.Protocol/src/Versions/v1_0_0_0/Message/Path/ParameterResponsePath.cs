/*
 * Response body for one path, with parameter values keyed by plain strings; with no null handling
 * set, a null map is written as null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path
{
    public class ParameterResponsePath : PathBase
    {
        #region API

        [JsonProperty(Order = 2)]
        public Dictionary<string, string> Parameters { get; set; }

        #endregion API
    }
}
