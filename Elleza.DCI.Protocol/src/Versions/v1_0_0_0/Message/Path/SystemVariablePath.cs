/*
 * System variables of one path as name-to-value strings, written after the path name; a null map
 * is written as null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path
{
    public class SystemVariablePath : PathBase
    {
        #region API

        [JsonProperty(Order = 2)]
        public Dictionary<string, string> Variables { get; set; }

        #endregion API
    }
}
