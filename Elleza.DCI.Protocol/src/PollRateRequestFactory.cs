/*
 * Builds and parses poll-rate request messages as the class for the configured protocol version.
 * Unlike the parameter factories, no associated or client id is set in any version.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System;

namespace Elleza.DCI.Protocol
{
    public class PollRateRequestFactory : ADCIMessageVersionFactory
    {
        public PollRateRequestFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// Poll rate, machine id and name go unchanged to each version's constructor. The bands are
        /// below 1.1, below 1.2, below 1.3, and 1.3 for all higher versions.
        /// </summary>
        public Versions.v1_0_0_0.Message.PollRateRequest Create(int p_iPollRate, int p_machineId, string p_machineName)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.PollRateRequest(p_iPollRate, p_machineId, p_machineName);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.PollRateRequest(p_iPollRate, p_machineId, p_machineName);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.PollRateRequest(p_iPollRate, p_machineId, p_machineName);
            }

            return new Versions.v1_3_0_0.Message.PollRateRequest(p_iPollRate, p_machineId, p_machineName);
        }

        /// <summary>
        /// Same bands as Create; a version of exactly 1.1 is not below 1.1, so it reads into the
        /// 1.1 class.
        /// </summary>
        public Versions.v1_0_0_0.Message.PollRateRequest Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.PollRateRequest>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.PollRateRequest>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.PollRateRequest>(p_json);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.PollRateRequest>(p_json);
        }
    }
}
