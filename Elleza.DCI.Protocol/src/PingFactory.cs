/*
 * Builds and parses ping messages as the class for the configured protocol version, returned as
 * the 1.0 Ping type.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System;

namespace Elleza.DCI.Protocol
{
    public class PingFactory : ADCIMessageVersionFactory
    {
        public PingFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// Only the intent is passed. Below 1.1 gives the 1.0 class, below 1.2 the 1.1 class, below
        /// 1.3 the 1.2 class, and anything else the 1.3 class; a version of 1.2.7, for example,
        /// gives the 1.2 Ping.
        /// </summary>
        public Versions.v1_0_0_0.Message.Ping Create(Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Ping(p_intent);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Ping(p_intent);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Ping(p_intent);
            }

            return new Versions.v1_3_0_0.Message.Ping(p_intent);
        }

        /// <summary>
        /// The target class follows the factory's version rather than the JSON, so a factory made
        /// for the sender's version picks the matching class.
        /// </summary>
        public Versions.v1_0_0_0.Message.Ping Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.Ping>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Ping>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Ping>(p_json);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Ping>(p_json);
        }
    }
}
