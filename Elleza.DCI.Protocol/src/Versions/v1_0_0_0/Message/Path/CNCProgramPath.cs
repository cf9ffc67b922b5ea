/*
 * Holds one CNC program for a path: an identifier and the raw program bytes, plus a text view of
 * those bytes.
 */
using Newtonsoft.Json;
using System.Text;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path
{
    public class CNCProgramPath : PathBase
    {
        #region API

        [JsonProperty(Order = 2, NullValueHandling = NullValueHandling.Ignore)]
        public string ProgramIdentifier { get; set; }

        [JsonProperty(Order = 3, NullValueHandling = NullValueHandling.Ignore)]
        public byte[] Program { get; set; }

        /// <summary>
        /// Decodes Program as UTF-8 on every read and is kept out of the JSON; null bytes give a
        /// null string.
        /// </summary>
        [JsonIgnore]
        public string ProgramString => Program == null ? null : Encoding.UTF8.GetString(Program);

        #endregion API
    }
}
