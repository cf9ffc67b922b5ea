/*
 * Creates and deserializes system-variable-response messages, choosing among four versioned
 * classes by comparing m_version, held by the base class, against 1.1, 1.2 and 1.3. Create and
 * Deserialize test the same thresholds in the same order, so one instance builds and reads one
 * class. No converter is passed to Json.NET here for any version.
 */
namespace Elleza.DCI.Protocol
{
    using Newtonsoft.Json;


    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This class provides a factory for creating and deserializing <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.SystemVariableResponse"/> objects.
    /// </summary>
    public class SystemVariableResponseFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// Hands the version string to the base constructor; m_version, which every branch below
        /// reads, comes from there.
        /// </summary>
        public SystemVariableResponseFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// Returns the declared 1.0 type even when a later class is built; p_associatedId and
        /// p_clientId become null when empty and are not used at all for 1.0.
        /// </summary>
        public Versions.v1_0_0_0.Message.SystemVariableResponse Create(
            int p_machineId,
            string p_machineName,
            IEnumerable<string> p_paths,
            string p_associatedId = "",
            string p_clientId = "")
        {
            // For example, m_version 1.0 selects the 1.0 class, 1.1.3 the 1.1 class, 1.2 the 1.2
            // class, and 1.3 or 1.4 the latest class; the last branch has no upper bound.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return new Versions.v1_0_0_0.Message.SystemVariableResponse(p_machineId, p_machineName, p_paths);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return new Versions.v1_1_0_0.Message.SystemVariableResponse(p_machineId, p_machineName, p_paths)
                    {
                        AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                        ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                    };
            }
            else if(m_version < Version.Parse("1.3"))
            {
                // Covers 1.2 up to but not including 1.3; ids are normalised the same way as for
                // 1.1 and the latest version.
                return new Versions.v1_2_0_0.Message.SystemVariableResponse(p_machineId, p_machineName, p_paths)
                                                   {
                                                       AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                                                       ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                                                   };
            }
            else
            {
                // default to latest version object
                return new Versions.v1_3_0_0.Message.SystemVariableResponse(p_machineId, p_machineName, p_paths)
                                                   {
                                                       AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                                                       ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                                                   };
            }
        }

        /// <summary>
        /// This method will deserialize the provided <paramref name="p_json"/> and convert it into a <see cref="Versions.v1_0_0_0.Message.SystemVariableResponse"/> or <see cref="Versions.v1_1_0_0.Message.SystemVariableResponse"/> object.
        /// </summary>
        /// <param name="p_json">The JSON to deserialize</param>
        /// <returns>An <see cref="Versions.v1_0_0_0.Message.SystemVariableResponse"/> or <see cref="Versions.v1_3_0_0.Message.SystemVariableResponse"/> object to access the JSON values</returns>
        public Versions.v1_0_0_0.Message.SystemVariableResponse Deserialize(string p_json)
        {
            // Deserializes straight into the class for the version range, with default Json.NET
            // settings; the caller gets the 1.0 type back and must cast to reach later fields.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.SystemVariableResponse>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.SystemVariableResponse>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                // use version 1.2
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.SystemVariableResponse>(p_json);
            }
            else
            {
                // default to latest version object
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.SystemVariableResponse>(p_json);
            }
        }
    }
}
