/*
 * Creates and deserializes ProtocolVersions messages. It picks the class from the v1_0_0_0,
 * v1_1_0_0, v1_2_0_0 or v1_3_0_0 namespace by comparing the inherited m_version with 1.1, 1.2 and
 * 1.3 in order. Every version is accepted, and each result is returned as the v1_0_0_0 type.
 */
using System;
using Elleza.DCI.Protocol.Versions.v1_2_0_0.Message;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol
{
    public class ProtocolVersionsFactory : ADCIMessageVersionFactory
    {
        public ProtocolVersionsFactory(string p_version) : base(p_version)
        {
        }
        /// <summary>
        /// Factory method for creating objects of type <see cref="Versions.v1_0_0_0.Message.ProtocolVersions"/>.
        /// </summary>
        /// <returns>A ProtocolVersions.</returns>
        public Versions.v1_0_0_0.Message.ProtocolVersions Create(Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent)
        {
            // The caller's intent, such as Request or Response, goes unchanged to the chosen
            // class's constructor. For example, a version of 1.0 passes the first test and gets
            // the v1_0_0_0 class.
            if (m_version < Version.Parse("1.1")) return new Versions.v1_0_0_0.Message.ProtocolVersions(p_intent);
            else if (m_version < Version.Parse("1.2")) return new Versions.v1_1_0_0.Message.ProtocolVersions(p_intent);
            else if (m_version < Version.Parse("1.3")) return new Versions.v1_2_0_0.Message.ProtocolVersions(p_intent);
            else return new Versions.v1_3_0_0.Message.ProtocolVersions(p_intent);
        }

        /// <summary>
        /// Factory method for deserializing objects of type <see cref="Versions.v1_0_0_0.Message.ProtocolVersions"/>.
        /// </summary>
        /// <returns>A ProtocolVersions.</returns>
        public Versions.v1_0_0_0.Message.ProtocolVersions Deserialize(string p_json)
        {
            // Uses the same thresholds as Create, so the JSON is read into the class that this
            // factory would also build.
            if (m_version < Version.Parse("1.1")) return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.ProtocolVersions>(p_json);
            else if (m_version < Version.Parse("1.2")) return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.ProtocolVersions>(p_json);
            else if (m_version < Version.Parse("1.3")) return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.ProtocolVersions>(p_json);
            else return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.ProtocolVersions>(p_json);
        }
    }
}
