namespace Elleza.DCI.Protocol
{
    using Newtonsoft.Json;


    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This class provides a factory for creating and deserializing <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.SystemVariableRequest"/> objects.
    /// </summary>
    public class SystemVariableRequestFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// m_version is taken from this string by the base and fixed for this factory.
        /// </summary>
        public SystemVariableRequestFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// The id defaults are "" and become null in versions 1.1 and up; at 1.0 both ids are
        /// dropped because that object has no such fields.
        /// </summary>
        public Versions.v1_0_0_0.Message.SystemVariableRequest Create(int p_machineId, string p_machineName, IEnumerable<string> p_paths, string p_associatedId = "", string p_clientId = "")
        {
            // Below 1.1 gives 1.0, below 1.2 gives 1.1, below 1.3 gives 1.2, and 1.3 or higher
            // gives 1.3.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return new Versions.v1_0_0_0.Message.SystemVariableRequest(p_machineId, p_machineName, p_paths);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return new Versions.v1_1_0_0.Message.SystemVariableRequest(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }

            else if (m_version < Version.Parse("1.3"))
            {
                // Empty or null ids are stored as null, so "" and null give the same message.
                return new Versions.v1_2_0_0.Message.SystemVariableRequest(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            else
            {
                // default to latest version object
                return new Versions.v1_3_0_0.Message.SystemVariableRequest(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
        }

        /// <summary>
        ///   This method will deserialize the provided <paramref name="p_json"/> and convert it into a <see cref="Versions.v1_0_0_0.Message.SystemVariableRequest"/> or <see cref="Versions.v1_1_0_0.Message.SystemVariableRequest"/> object.
        /// </summary>
        /// <param name="p_json">The JSON to deserialize</param>
        /// <returns>An <see cref="Versions.v1_0_0_0.Message.SystemVariableRequest"/> or <see cref="Versions.v1_3_0_0.Message.SystemVariableRequest"/> object to access the JSON values</returns>
        public Versions.v1_0_0_0.Message.SystemVariableRequest Deserialize(string p_json)
        {
            // The type follows m_version only, with default deserializer settings and no
            // converter.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.SystemVariableRequest>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.SystemVariableRequest>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                // use version 1.2
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.SystemVariableRequest>(p_json);
            }
            else
            {
                // default to latest version object
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.SystemVariableRequest>(p_json);
            }
        }
    }
}
