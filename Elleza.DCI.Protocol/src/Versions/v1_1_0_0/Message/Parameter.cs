/*
 * Version 1.1 parameter that adds nothing to the 1.0 parameter; its constructor only calls the
 * base.
 */
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class Parameter : v1_0_0_0.Message.Parameter
    {
        #region Construction

        public Parameter()
            : base()
        {
        }
        #endregion
    }
}
