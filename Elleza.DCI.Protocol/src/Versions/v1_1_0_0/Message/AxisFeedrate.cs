/*
 * Version 1.1 axis feedrate message; it adds no members, and its constructor only calls the 1.0
 * base.
 */
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class AxisFeedrate : Versions.v1_0_0_0.Message.AxisFeedrate
    {
        #region Construction

        public AxisFeedrate()
            : base()
        {
        }
        #endregion

    }
}
