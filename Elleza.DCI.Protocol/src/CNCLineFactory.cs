/*
 * Builds and parses CNCLine messages for the protocol version set at construction, choosing among
 * four version-specific message classes. Create and Deserialize share one ladder of checks against
 * 1.1, 1.2 and 1.3. A message built here and one read back through the same factory therefore
 * share a class.
 */
namespace Elleza.DCI.Protocol
{
    using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
    using System;
    using System.Collections.Generic;

    public class CNCLineFactory : ADCIMessageVersionFactory
    {
        public CNCLineFactory(string p_version) : base(p_version)
        {

        }

        /// <summary>
        /// All four arguments go unchanged to whichever constructor is chosen. A version below 1.1,
        /// such as 1.0.5, takes the 1.0 class, and any version from 1.3 upward takes the 1.3 class.
        /// </summary>
        public CNCLine Create(ADCIMessage.MessageIntent p_intent, int p_machineId, string p_machineName, IEnumerable<string> p_paths)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.CNCLine(p_intent, p_machineId, p_machineName, p_paths);
            }
            if(m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.CNCLine(p_intent, p_machineId, p_machineName, p_paths);
            }

            if(m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.CNCLine(p_intent, p_machineId, p_machineName, p_paths);
            }

            return new Versions.v1_3_0_0.Message.CNCLine(p_intent, p_machineId, p_machineName, p_paths);
        }

        /// <summary>
        /// The result is typed as the 1.0 CNCLine, so the caller needs a cast to reach members of
        /// later-version classes. The version bounds here must stay the same as in Create.
        /// </summary>
        public CNCLine Deserialize(string p_json)
        {
            if(m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.CNCLine>(p_json);
            }
            if(m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.CNCLine>(p_json);
            }

            if(m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.CNCLine>(p_json);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.CNCLine>(p_json);
        }
    }
}
