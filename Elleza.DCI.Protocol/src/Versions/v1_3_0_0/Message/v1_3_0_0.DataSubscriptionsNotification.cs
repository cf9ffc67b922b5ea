/*
 * Adds Json.NET conditional-serialization hooks to the v1_2_0_0 notification, asking each
 * subscription path whether its tool or work offset lists should be written.
 */
using Newtonsoft.Json;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol.Versions.v1_2_0_0.Message;
using System.Linq;


namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class DataSubscriptionsNotification : v1_2_0_0.Message.DataSubscriptionsNotification
    {
        public DataSubscriptionsNotification(int p_machineId, string p_machineName) : base(p_machineId, p_machineName)
        {

        }

        public virtual bool ShouldSerializeToolOffsetList()
        {
            // An empty Paths gives false; each path is cast with as, so one that is not a v1_3_0_0
            // DataSubscriptionsPath becomes null and throws here.
            return Paths.Any(x => (x as Versions.v1_3_0_0.Message.Path.DataSubscriptionsPath).ShouldSerializeToolOffsetList());
        }
        public virtual bool ShouldSerializeWorkOffsetList()
        {
            return Paths.Any(x => (x as Versions.v1_3_0_0.Message.Path.DataSubscriptionsPath).ShouldSerializeWorkOffsetList());
        }
    }
}
