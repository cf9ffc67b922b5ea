/*
 * Version 1.1 tool offset that adds nothing to the 1.0 type; its constructor only calls the base.
 */
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class ToolOffset : Versions.v1_0_0_0.Message.ToolOffset
    {
        #region Construction

        public ToolOffset()
            : base()
        {
        }
        #endregion
    }
}
