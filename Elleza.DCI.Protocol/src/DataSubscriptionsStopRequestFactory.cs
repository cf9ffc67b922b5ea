/*
 * Builds and parses requests to stop data subscriptions, using the message class that matches the
 * protocol version given to the constructor. Create and Deserialize walk the same checks against
 * 1.1, 1.2 and 1.3, taking the first class whose bound the version is below, and 1.3 or later
 * takes the 1.3 class. All results are typed as the 1.0 stop request.
 */
namespace Elleza.DCI.Protocol
{    
    using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
    using System;
    using System.Collections.Generic;

    public class DataSubscriptionsStopRequestFactory : ADCIMessageVersionFactory
    {
        public DataSubscriptionsStopRequestFactory(string p_version)
            : base(p_version)
        {
        }

        /// <summary>
        /// Machine id, name and paths go to the chosen constructor unchanged. The optional ids
        /// default to empty strings and are turned into null when empty or null, so an omitted id
        /// and "" produce the same request.
        /// </summary>
        public DataSubscriptionsStopRequest Create(int p_machineId, string p_machineName, IEnumerable<string> p_paths, string p_sAssociatedId = "", string p_sClientId = "")
        {
            if(m_version < Version.Parse("1.1"))
            {
                // The 1.0 class receives no ids, so any ids passed for a version below 1.1 are
                // discarded.
                return new Versions.v1_0_0_0.Message.DataSubscriptionsStopRequest(p_machineId, p_machineName, p_paths);
            }
            if(m_version < Version.Parse ("1.2"))
            {
                return new Versions.v1_1_0_0.Message.DataSubscriptionsStopRequest(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }

            if(m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.DataSubscriptionsStopRequest(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }

            return new Versions.v1_3_0_0.Message.DataSubscriptionsStopRequest(p_machineId, p_machineName, p_paths)
            {
                AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
            };
        }

        /// <summary>
        /// Uses the same version bounds as Create, so a request built and one parsed by this
        /// factory share a class. Members added after 1.0 need a cast to reach.
        /// </summary>
        public DataSubscriptionsStopRequest Deserialize(string p_json)
        {
            if(m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.DataSubscriptionsStopRequest>(p_json);
            }
            if(m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.DataSubscriptionsStopRequest>(p_json);
            }

            if(m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.DataSubscriptionsStopRequest>(p_json);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.DataSubscriptionsStopRequest>(p_json);
        }

    }
}
