/*
 * Base for every per-path payload; Path is written first (Order 1), so subclasses order their own
 * properties from 2.
 */
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path
{
    public abstract class PathBase
    {
        #region API

        [JsonProperty(Order = 1)]
        public string Path { get; set; }

        #endregion API
    }
}
