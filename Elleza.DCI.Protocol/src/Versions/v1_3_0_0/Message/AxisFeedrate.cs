/*
 * Re-exposes the 1.2 axis feedrate message as the 1.3 type, with no added fields or behaviour.
 */
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class AxisFeedrate : Versions.v1_2_0_0.Message.AxisFeedrate
    {
        public AxisFeedrate() { }
    }
}
