namespace Elleza.DCI.Protocol
{
    using Newtonsoft.Json;


    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This class provides a factory for creating and deserializing <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.ToolOffsetsResponse"/> objects.
    /// </summary>
    public class ToolOffsetsResponseFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// The version string goes to the base class, which holds it as m_version.
        /// </summary>
        public ToolOffsetsResponseFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// Unlike the request factory, the response takes no offset list; every version gets the
        /// same machine id, name and paths.
        /// </summary>
        public Versions.v1_0_0_0.Message.ToolOffsetsResponse Create(
            int p_machineId,
            string p_machineName,
            IEnumerable<string> p_paths,
            string p_associatedId = "",
            string p_clientId = "")
        {
            // Below 1.1 gives 1.0, below 1.2 gives 1.1, below 1.3 gives 1.2, and anything else
            // gives 1.3.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return new Versions.v1_0_0_0.Message.ToolOffsetsResponse(p_machineId, p_machineName, p_paths);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return new Versions.v1_1_0_0.Message.ToolOffsetsResponse(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            else if(m_version < Version.Parse("1.3"))
            {
                // Ids are only set from 1.1 up, and empty or null ids are stored as null.
                return new Versions.v1_2_0_0.Message.ToolOffsetsResponse(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            else
            {
                // default to latest version object
                return new Versions.v1_3_0_0.Message.ToolOffsetsResponse(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
        }

        /// <summary>
        /// This method will deserialize the provided <paramref name="p_json"/> and convert it into a <see cref="Versions.v1_0_0_0.Message.ToolOffsetsResponse"/> object.
        /// </summary>
        /// <param name="p_json">The JSON to deserialize</param>
        /// <returns>An <see cref="Versions.v1_0_0_0.Message.ToolOffsetsResponse"/> object to access the JSON values</returns>
        public Versions.v1_0_0_0.Message.ToolOffsetsResponse Deserialize(string p_json)
        {
            // The type depends on m_version alone and no converter is used.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.ToolOffsetsResponse>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.ToolOffsetsResponse>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                // use version 1.2
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.ToolOffsetsResponse>(p_json);
            }
            else
            {
                // default to latest version object
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.ToolOffsetsResponse>(p_json);
            }
        }
    }
}
