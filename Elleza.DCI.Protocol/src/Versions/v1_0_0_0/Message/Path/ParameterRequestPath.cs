/*
 * Request body for one path, mapping each Parameter key to a string value, written after the
 * inherited Path.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path
{
    public class ParameterRequestPath : PathBase
    {
        #region API

        [JsonProperty(Order = 2)]
        public Dictionary<Parameter, string> Parameters { get; set; }

        #endregion API
    }
}
