/*
 * Builds or parses a discrete-data message as the class for the configured protocol version,
 * chosen by the m_version the base class keeps from the constructor's string. Each version's class
 * is returned as the 1.0 type, so callers handle one type while the runtime object is the
 * version-specific class.
 */
using System;

namespace Elleza.DCI.Protocol
{
    public class DiscreteDataFactory : ADCIMessageVersionFactory
    {
        public DiscreteDataFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// Below 1.1 gives the 1.0 class, below 1.2 the 1.1 class, below 1.3 the 1.2 class, and any
        /// higher version the 1.3 class.
        /// </summary>
        public Versions.v1_0_0_0.Message.DiscreteData Create()
        {
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.DiscreteData();
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.DiscreteData();
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.DiscreteData();
            }

            return new Versions.v1_3_0_0.Message.DiscreteData();
        }

        /// <summary>
        /// The target class comes from the factory's version, not from the JSON text; a version of
        /// exactly 1.1 is not below 1.1, so it reads into the 1.1 class.
        /// </summary>
        public Versions.v1_0_0_0.Message.DiscreteData Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.DiscreteData>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.DiscreteData>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.DiscreteData>(p_json);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.DiscreteData>(p_json);
        }
    }
}
