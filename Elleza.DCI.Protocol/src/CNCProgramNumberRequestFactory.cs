/*
 * Turns CNC program number request data into the message class of one protocol version, and parses
 * JSON back into that same class. The version is fixed when the factory is built. Both methods
 * branch on it at the same cut-offs, 1.1, 1.2 and 1.3, testing in rising order and taking the
 * first that fits. For example 1.2.5 is not below 1.2 but is below 1.3, so it gets the 1.2 class,
 * and any version from 1.3 up gets the 1.3 class.
 */
namespace Elleza.DCI.Protocol
{
    using Versions.v1_0_0_0.Message;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    public class CNCProgramNumberRequestFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// The version string is handed to the base factory, which supplies the m_version every
        /// branch below compares against.
        /// </summary>
        public CNCProgramNumberRequestFactory(string p_version) : base(p_version)
        { }

        public CNCProgramNumberRequest Create(int p_machineId, string p_machineName, IEnumerable<string> p_paths, string p_associatedId = "", string p_clientId = "")
        {
            if (m_version < Version.Parse("1.1"))
            {
                // Versions before 1.1 take no associated or client ID, so those two arguments are
                // ignored in this branch.
                return new Versions.v1_0_0_0.Message.CNCProgramNumberRequest(p_machineId, p_machineName, p_paths);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // An empty or null ID is stored as null, so passing "" and leaving the default
                // give the same message.
                return new Versions.v1_1_0_0.Message.CNCProgramNumberRequest(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.CNCProgramNumberRequest(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            else
            {
                return new Versions.v1_3_0_0.Message.CNCProgramNumberRequest(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
        }

        /// <summary>
        /// The class to read into comes from the factory's version, not from anything in the JSON
        /// text.
        /// </summary>
        public CNCProgramNumberRequest Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.CNCProgramNumberRequest>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.CNCProgramNumberRequest>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.CNCProgramNumberRequest>(p_json);
            }
            else
            {
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.CNCProgramNumberRequest>(p_json);
            }
        }
    }
}
