/*
 * Builds and parses CNC program response messages for the protocol version given to the
 * constructor. Both methods test the version against 1.1, 1.2 and 1.3 in rising order and use the
 * first matching class, so 1.3 and anything later use the 1.3 class. Only classes from 1.1 onward
 * receive the associated and client ids.
 */
namespace Elleza.DCI.Protocol
{    
    using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
    using System;
    using System.Collections.Generic;

    public class CNCProgramResponseFactory : ADCIMessageVersionFactory
    {
        public CNCProgramResponseFactory(string p_version)
            : base(p_version)
        {
        }

        /// <summary>
        /// The ids default to empty strings and are set to null when empty or null. For example, a
        /// version of 1.1.2 with p_clientId "" yields a 1.1 response whose ClientId is null.
        /// </summary>
        public CNCProgramResponse Create(int p_machineId, string p_machineName, IEnumerable<string> p_paths, string p_associatedId = "", string p_clientId = "")
        {
            if(m_version < Version.Parse("1.1"))
            {
                // Versions below 1.1 take no ids, so any ids the caller supplies are lost here.
                return new Versions.v1_0_0_0.Message.CNCProgramResponse(p_machineId, p_machineName, p_paths);
            }
            if(m_version < Version.Parse ("1.2"))
            {
                return new Versions.v1_1_0_0.Message.CNCProgramResponse(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }

            if(m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.CNCProgramResponse(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }

            return new Versions.v1_3_0_0.Message.CNCProgramResponse(p_machineId, p_machineName, p_paths)
            {
                AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
            };
        }

        /// <summary>
        /// Shares the bounds of Create, so a response read here has the class Create would produce.
        /// The result is typed as the 1.0 response.
        /// </summary>
        public CNCProgramResponse Deserialize(string p_json)
        {
            if(m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.CNCProgramResponse>(p_json);
            }
            if(m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.CNCProgramResponse>(p_json);
            }

            if(m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.CNCProgramResponse>(p_json);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.CNCProgramResponse>(p_json);
        }
    }
}
