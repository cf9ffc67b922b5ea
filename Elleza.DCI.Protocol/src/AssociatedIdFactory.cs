/*
 * Creates and deserializes AssociatedId messages for the version in m_version; their classes exist
 * from the v1_1_0_0 namespace onward. Versions below 1.2 use the v1_1_0_0 class, below 1.3 the
 * v1_2_0_0 class, and 1.3 or later the v1_3_0_0 class.
 */
using System;
namespace Elleza.DCI.Protocol
{
    public class AssociatedIdFactory : ADCIMessageVersionFactory
    {
        public AssociatedIdFactory(string p_version) : base(p_version)
        {
        }

        public Versions.v1_1_0_0.Message.AssociatedId Create(Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent)
        {
            // There is no 1.0 branch: a factory built with "1.0" passes validation, falls into
            // this first band and gets the v1_1_0_0 class.
            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.AssociatedId(p_intent);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.AssociatedId(p_intent);
            }
            else
            {
                return new Versions.v1_3_0_0.Message.AssociatedId(p_intent);
            }
        }

        public Versions.v1_1_0_0.Message.AssociatedId Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.AssociatedId>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.AssociatedId>(p_json);
            }
            else
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.AssociatedId>(p_json);
            }
        }
    }
}
