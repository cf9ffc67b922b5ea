/*
 * Version 1.1 tool offset path that adds nothing to the 1.0 path; its constructor only calls the
 * base.
 */
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path
{
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class ToolOffsetPath : Versions.v1_0_0_0.Message.Path.ToolOffsetPath
    {
        #region Construction

        public ToolOffsetPath()
            : base()
        {
        }
        #endregion
    }
}
