/*
 * Builds and parses CNC program request messages for the protocol version held by the factory.
 * Create and Deserialize both compare that version against 1.1, 1.2 and 1.3 in order and use the
 * first class whose bound it is below, with 1.3 and later versions taking the 1.3 class. From 1.1
 * onward, requests also carry optional associated and client ids.
 */
namespace Elleza.DCI.Protocol
{
    using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
    using System;
    using System.Collections.Generic;

    public class CNCProgramRequestFactory : ADCIMessageVersionFactory
    {
        public CNCProgramRequestFactory(string p_version)
            : base(p_version)
        {
        }

        /// <summary>
        /// The optional ids default to empty strings. Each branch from 1.1 on turns an empty or
        /// null id into null before setting it, so passing "" and leaving an id out give the same
        /// message.
        /// </summary>
        public CNCProgramRequest Create(string p_programId, int p_machineId, string p_machineName, IEnumerable<string> p_paths, string p_associatedId = "", string p_clientId = "")
        {
            if(m_version < Version.Parse("1.1"))
            {
                // The 1.0 class is built without the associated and client ids, so for versions
                // below 1.1 any ids passed in are dropped.
                return new Versions.v1_0_0_0.Message.CNCProgramRequest(p_programId, p_machineId, p_machineName, p_paths);
            }
            if(m_version < Version.Parse ("1.2"))
            {
                return new Versions.v1_1_0_0.Message.CNCProgramRequest(p_programId, p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }

            if(m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.CNCProgramRequest(p_programId, p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }

            return new Versions.v1_3_0_0.Message.CNCProgramRequest(p_programId, p_machineId, p_machineName, p_paths)
            {
                AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
            };
        }

        /// <summary>
        /// Picks the target class by the same bounds as Create. The object is returned typed as the
        /// 1.0 request, so later-version members need a cast to read.
        /// </summary>
        public CNCProgramRequest Deserialize(string p_json)
        {
            if(m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.CNCProgramRequest>(p_json);
            }
            if(m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.CNCProgramRequest>(p_json);
            }

            if(m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.CNCProgramRequest>(p_json);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.CNCProgramRequest>(p_json);

        }
    }
}
