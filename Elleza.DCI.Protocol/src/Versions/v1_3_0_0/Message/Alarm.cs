/*
 * Makes the v1_2_0_0 alarm available unchanged in this version, passing code and description to
 * its base.
 */
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
   public class Alarm : v1_2_0_0.Message.Alarm
    {
        public Alarm()
        {

        }

        public Alarm(string p_code, string p_description) : base(p_code, p_description)
        {
        }
    }
}
