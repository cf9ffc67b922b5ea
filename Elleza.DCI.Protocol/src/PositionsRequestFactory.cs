/*
 * Builds and parses positions request messages, each carrying a machine and a sequence of paths,
 * as the class for the configured protocol version. Create and Deserialize use the bands below
 * 1.1, below 1.2, below 1.3 and otherwise 1.3, and return the 1.0 type. From 1.1 on, Create also
 * sets associated and client ids, storing an empty id as null.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol
{
    public class PositionsRequestFactory : ADCIMessageVersionFactory
    {
        public PositionsRequestFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// The paths go to the constructor as given; both ids default to empty strings.
        /// </summary>
        public Versions.v1_0_0_0.Message.PositionsRequest Create(int p_machineId, string p_machineName, IEnumerable<string> p_paths, string p_associatedId = "", string p_clientId = "")
        {
            // The 1.0 class receives only machine id, name and paths, so both ids are dropped
            // below 1.1.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.PositionsRequest(p_machineId, p_machineName, p_paths);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // The initializer runs after the constructor; IsNullOrEmpty turns "" and null into
                // null, while a value such as "abc" is kept.
                return new Versions.v1_1_0_0.Message.PositionsRequest(p_machineId, p_machineName, p_paths)
								{AssociatedId = (!string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null),
                     ClientId = (!string.IsNullOrEmpty(p_clientId) ? p_clientId : null)
								};
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.PositionsRequest(p_machineId, p_machineName, p_paths)
								{AssociatedId = (!string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null),
                     ClientId = (!string.IsNullOrEmpty(p_clientId) ? p_clientId : null)
								};
            }

            return new Versions.v1_3_0_0.Message.PositionsRequest(p_machineId, p_machineName, p_paths)
						{AssociatedId = (!string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null),
						 ClientId = (!string.IsNullOrEmpty(p_clientId) ? p_clientId : null)
						};
        }

        /// <summary>
        /// The class is picked by the factory's version alone, not by anything in the JSON text.
        /// </summary>
        public Versions.v1_0_0_0.Message.PositionsRequest Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.PositionsRequest>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.PositionsRequest>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.PositionsRequest>(p_json);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.PositionsRequest>(p_json);
        }
    }
}
