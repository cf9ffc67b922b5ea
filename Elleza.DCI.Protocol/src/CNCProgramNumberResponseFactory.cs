/*
 * Creates CNC program number responses for a machine and a set of paths as the class of the
 * factory's protocol version, and reads JSON into that same class. Create and Deserialize compare
 * the version with 1.1, 1.2 and 1.3 in that order, so both sides of a factory always agree on the
 * class. A version such as 1.0.7 uses the 1.0 class, and 1.3 or anything later uses the 1.3 class.
 */
namespace Elleza.DCI.Protocol
{
    using Versions.v1_0_0_0.Message;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    public class CNCProgramNumberResponseFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// The base factory keeps the parsed form of this string as m_version.
        /// </summary>
        public CNCProgramNumberResponseFactory(string p_version) : base(p_version)
        { }

        public CNCProgramNumberResponse Create(int p_machineId, string p_machineName, IEnumerable<string> p_paths, string p_associatedId = "", string p_clientId = "")
        {
            if (m_version < Version.Parse("1.1"))
            {
                // The 1.0 response has no associated or client ID, so whatever is passed for them
                // is dropped here.
                return new Versions.v1_0_0_0.Message.CNCProgramNumberResponse(p_machineId, p_machineName, p_paths);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // From 1.1 on, the two IDs are set after construction, with empty or null input
                // turned into null.
                return new Versions.v1_1_0_0.Message.CNCProgramNumberResponse(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.CNCProgramNumberResponse(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            else
            {
                return new Versions.v1_3_0_0.Message.CNCProgramNumberResponse(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
        }

        /// <summary>
        /// Passing null text makes Json.NET throw; the JSON text "null" gives a null result rather
        /// than an object.
        /// </summary>
        public CNCProgramNumberResponse Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.CNCProgramNumberResponse>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.CNCProgramNumberResponse>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.CNCProgramNumberResponse>(p_json);
            }
            else
            {
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.CNCProgramNumberResponse>(p_json);
            }
        }
    }
}
