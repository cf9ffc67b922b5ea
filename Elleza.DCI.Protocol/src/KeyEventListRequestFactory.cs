/*
 * Builds and parses key event list requests, which exist only from protocol version 1.3. For any
 * lower factory version, both methods throw instead of returning a message. From 1.3 up, later
 * versions such as 2.0 included, the 1.3 class is used.
 */
namespace Elleza.DCI.Protocol
{
    using Versions.v1_0_0_0.Message;
    using Versions.v1_3_0_0.Message;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    public class KeyEventListRequestFactory : ADCIMessageVersionFactory
    {
        public KeyEventListRequestFactory(string p_version) : base(p_version)
        { }

        /// <summary>
        /// Empty or null IDs become null; the machine ID, name and filter go to the constructor
        /// unchanged.
        /// </summary>
        public KeyEventListRequest Create(int p_machineId, string p_machineName, Dictionary<String, IEnumerable<String>> p_filter, string p_sAssociatedId = "", string p_sClientId = "")
        {
            if (m_version < Version.Parse("1.3"))
            {
                // A factory built for 1.2 reaches this line, for example. The exception is a plain
                // Exception whose text names the type and the version.
                throw new Exception(string.Format("Request type \"{0}\" is not available for version \"{1}\".", "KeyEventListRequest", m_version));
            }
            else
            {
                return new Versions.v1_3_0_0.Message.KeyEventListRequest(p_machineId, p_machineName, p_filter)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }
        }

        /// <summary>
        /// The version check comes before any parsing, so even well-formed JSON is rejected below
        /// 1.3.
        /// </summary>
        public KeyEventListRequest Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.3"))
            {
                throw new Exception(string.Format("Request type \"{0}\" is not available for version \"{1}\".", "KeyEventListRequest", m_version));
            }
            else
            {
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.KeyEventListRequest>(p_json);
            }
        }
    }
}
