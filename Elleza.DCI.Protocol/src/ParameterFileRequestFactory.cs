/*
 * Builds and parses parameter-file request messages as the class for the configured protocol
 * version. Create and Deserialize share the bands below 1.1, below 1.2, below 1.3 and otherwise
 * 1.3, and return the 1.0 type. From 1.1 on, Create also sets associated and client ids, storing
 * an empty id as null.
 */
using System;

namespace Elleza.DCI.Protocol
{
    public class ParameterFileRequestFactory : ADCIMessageVersionFactory
    {
        public ParameterFileRequestFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// Both ids default to empty strings, which the 1.1 and later branches turn into null.
        /// </summary>
        public Versions.v1_0_0_0.Message.ParameterFileRequest Create(string p_sFilePath, int p_machineId, string p_machineName, string p_associatedId = "", string p_clientId = "")
        {
            // The 1.0 class is built from path, machine id and name only, so both ids are dropped
            // below 1.1.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.ParameterFileRequest(p_sFilePath, p_machineId, p_machineName);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // The initializer runs after the constructor; IsNullOrEmpty turns both "" and null
                // into null, while a value such as "abc" is kept.
                return new Versions.v1_1_0_0.Message.ParameterFileRequest(p_sFilePath, p_machineId, p_machineName)
								{AssociatedId = (!string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null),
								 ClientId = (!string.IsNullOrEmpty(p_clientId) ? p_clientId : null)
								};
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.ParameterFileRequest(p_sFilePath, p_machineId, p_machineName)
								{AssociatedId = (!string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null),
								 ClientId = (!string.IsNullOrEmpty(p_clientId) ? p_clientId : null)
								};
            }

            return new Versions.v1_3_0_0.Message.ParameterFileRequest(p_sFilePath, p_machineId, p_machineName)
						{AssociatedId = (!string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null),
						 ClientId = (!string.IsNullOrEmpty(p_clientId) ? p_clientId : null)
						};					
        }

        /// <summary>
        /// The class is picked by the factory's version alone, not by the JSON content.
        /// </summary>
        public Versions.v1_0_0_0.Message.ParameterFileRequest Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.ParameterFileRequest>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.ParameterFileRequest>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.ParameterFileRequest>(p_json);
            }
            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.ParameterFileRequest>(p_json);
        }
    }
}
