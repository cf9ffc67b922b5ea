/*
 * Builds and parses responses to data subscription stop requests for the protocol version held by
 * the factory. Both methods test the version against 1.1, 1.2 and 1.3 in rising order and use the
 * first class whose bound it is below. Versions of 1.3 or higher use the 1.3 class, and versions
 * below 1.1 use the 1.0 class.
 */
namespace Elleza.DCI.Protocol
{    
    using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
    using System;
    using System.Collections.Generic;

    public class DataSubscriptionsStopResponseFactory : ADCIMessageVersionFactory
    {
        public DataSubscriptionsStopResponseFactory(string p_version)
            : base(p_version)
        {
        }

        /// <summary>
        /// Optional ids default to empty strings, and every branch from 1.1 on sets an empty or
        /// null id to null. For a version of 1.2.3 with p_sAssociatedId "x", the checks pass at 1.3
        /// and give a 1.2 response with AssociatedId "x".
        /// </summary>
        public DataSubscriptionsStopResponse Create(int p_machineId, string p_machineName, IEnumerable<string> p_paths, string p_sAssociatedId = "", string p_sClientId = "")
        {
            if(m_version < Version.Parse("1.1"))
            {
                // Versions below 1.1 carry no ids, so any the caller gives are not kept.
                return new Versions.v1_0_0_0.Message.DataSubscriptionsStopResponse(p_machineId, p_machineName, p_paths);
            }
            
            if(m_version < Version.Parse ("1.2"))
            {
                return new Versions.v1_1_0_0.Message.DataSubscriptionsStopResponse(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }

            if(m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.DataSubscriptionsStopResponse(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }

            return new Versions.v1_3_0_0.Message.DataSubscriptionsStopResponse(p_machineId, p_machineName, p_paths)
            {
                AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
            };
        }

        /// <summary>
        /// Mirrors the bounds in Create. Changing one ladder without the other would make parsed
        /// and built responses differ in class.
        /// </summary>
        public DataSubscriptionsStopResponse Deserialize(string p_json)
        {
            if(m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.DataSubscriptionsStopResponse>(p_json);
            }
            if(m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.DataSubscriptionsStopResponse>(p_json);
            }

            if(m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.DataSubscriptionsStopResponse>(p_json);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.DataSubscriptionsStopResponse>(p_json);
        }
    }
}
