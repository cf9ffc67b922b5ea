/*
 * Re-exposes the 1.2 axis positions message as the 1.3 type, with no added members.
 */
using Newtonsoft.Json;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class AxisPositions : Versions.v1_2_0_0.Message.AxisPositions
    {
        public AxisPositions() : base(){}
    }
}
