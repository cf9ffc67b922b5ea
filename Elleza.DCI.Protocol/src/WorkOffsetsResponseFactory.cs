/*
 * Creates and deserializes work offsets response messages for the factory's protocol version. It
 * picks the 1.0, 1.1, 1.2 or 1.3 class by comparing that version against 1.1, 1.2 and 1.3 in turn.
 * Callers receive every result as the 1.0 base type and must cast it to reach later members.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Elleza.DCI.Protocol
{
    public class WorkOffsetsResponseFactory : ADCIMessageVersionFactory
    {
        public WorkOffsetsResponseFactory(string p_version) : base(p_version)
        {
        }
        public Versions.v1_0_0_0.Message.WorkOffsetsResponse Create(int p_machineId, string p_machineName, IEnumerable<string> p_paths, string p_associatedId = "", string p_clientId = "")
        {
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.WorkOffsetsResponse(p_machineId, p_machineName, p_paths);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // Empty or null id arguments are stored as null.
                return new Versions.v1_1_0_0.Message.WorkOffsetsResponse(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.WorkOffsetsResponse(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            // Any version from 1.3 upward, including later ones, falls through to the 1.3 class.
            return new Versions.v1_3_0_0.Message.WorkOffsetsResponse(p_machineId, p_machineName, p_paths)
            {
                AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
            };
        }

        /// <summary>
        /// Uses the factory's version, not anything read from the JSON, so a payload is always read
        /// into whatever class that version selects under the same thresholds as Create.
        /// </summary>
        public Versions.v1_0_0_0.Message.WorkOffsetsResponse Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return (Versions.v1_0_0_0.Message.WorkOffsetsResponse)JsonConvert.DeserializeObject(p_json, typeof(Versions.v1_0_0_0.Message.WorkOffsetsResponse));
            }
            if (m_version < Version.Parse("1.2"))
            {
                return (Versions.v1_1_0_0.Message.WorkOffsetsResponse)JsonConvert.DeserializeObject(p_json, typeof(Versions.v1_1_0_0.Message.WorkOffsetsResponse));
            }
            if (m_version < Version.Parse("1.3"))
            {
                return (Versions.v1_2_0_0.Message.WorkOffsetsResponse)JsonConvert.DeserializeObject(p_json, typeof(Versions.v1_2_0_0.Message.WorkOffsetsResponse));
            }

            return (Versions.v1_3_0_0.Message.WorkOffsetsResponse)JsonConvert.DeserializeObject(p_json, typeof(Versions.v1_3_0_0.Message.WorkOffsetsResponse));
        }
    }
}
