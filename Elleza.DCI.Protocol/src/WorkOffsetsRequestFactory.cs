/*
 * Builds and deserializes work offsets request messages, picking the message class from the
 * factory's version. Versions below 1.1 get the 1.0 class, below 1.2 the 1.1 class and below 1.3
 * the 1.2 class. Anything from 1.3 up gets the 1.3 class, which is the only one given the work
 * offset list. Both methods return their result as the 1.0 base type.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
namespace Elleza.DCI.Protocol
{
    public class WorkOffsetsRequestFactory : ADCIMessageVersionFactory
    {
        public WorkOffsetsRequestFactory(string p_version) : base(p_version)
        {
        }
        public Versions.v1_0_0_0.Message.WorkOffsetsRequest Create(int p_machineId, string p_machineName, IEnumerable<string> p_paths, IEnumerable<string> p_workOffsetList, string p_associatedId = "", string p_clientId = "")
        {
            // Example: version 1.2.5 fails the 1.1 and 1.2 checks and passes the 1.3 check, giving
            // the 1.2 class. Below 1.1 the associated id, client id and work offset list are all
            // dropped.
            if (m_version < Version.Parse("1.1"))
            {
                
                return new Versions.v1_0_0_0.Message.WorkOffsetsRequest(p_machineId, p_machineName, p_paths);
            }
           
            if (m_version < Version.Parse("1.2"))
            {
                // Empty or null id arguments become null, so the properties stay unset rather than
                // holding empty text.
                return new Versions.v1_1_0_0.Message.WorkOffsetsRequest(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            
            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.WorkOffsetsRequest(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            // Only this branch passes p_workOffsetList on; the earlier branches ignore it.
            return new Versions.v1_3_0_0.Message.WorkOffsetsRequest(p_machineId, p_machineName, p_paths, p_workOffsetList)
            {
                AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
            };
        }

        /// <summary>
        /// Picks the target class with the same thresholds as Create, from the factory's own
        /// version and not from anything inside the JSON.
        /// </summary>
        public Versions.v1_0_0_0.Message.WorkOffsetsRequest Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return (Versions.v1_0_0_0.Message.WorkOffsetsRequest)JsonConvert.DeserializeObject(p_json, typeof(Versions.v1_0_0_0.Message.WorkOffsetsRequest));
            }
            if (m_version < Version.Parse("1.2"))
            {
                return (Versions.v1_1_0_0.Message.WorkOffsetsRequest)JsonConvert.DeserializeObject(p_json, typeof(Versions.v1_1_0_0.Message.WorkOffsetsRequest));
            }
            if (m_version < Version.Parse("1.3"))
            {
                return (Versions.v1_2_0_0.Message.WorkOffsetsRequest)JsonConvert.DeserializeObject(p_json, typeof(Versions.v1_2_0_0.Message.WorkOffsetsRequest));
            }
            return (Versions.v1_3_0_0.Message.WorkOffsetsRequest)JsonConvert.DeserializeObject(p_json, typeof(Versions.v1_3_0_0.Message.WorkOffsetsRequest));
        }
    }
}
