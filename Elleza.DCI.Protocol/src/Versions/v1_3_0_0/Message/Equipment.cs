using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class Equipment : Versions.v1_2_0_0.Message.Equipment
    {
        public Equipment(int p_id, string p_name, List<Versions.v1_0_0_0.Message.License> p_licenses = null) : base(p_id, p_name, p_licenses) { }
    }
}
