/*
 * Creates and deserializes tool-offsets-request messages in the class for the protocol version
 * held in the base class's m_version. Both methods branch at 1.1, 1.2 and 1.3 in the same order.
 * Only the latest class, used at 1.3 and above, is given the tool offset list; the three older
 * classes are built from machine id, name and paths alone.
 */
namespace Elleza.DCI.Protocol
{
    using Newtonsoft.Json;


    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This class provides a factory for creating and deserializing <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.ToolOffsetsRequest"/> objects.
    /// </summary>
    public class ToolOffsetsRequestFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// Passes the version string to the base constructor, which supplies the m_version that
        /// decides every branch here.
        /// </summary>
        public ToolOffsetsRequestFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// p_toolOffsetList reaches the message only when m_version is at least 1.3; below that it
        /// is not read. Empty or null ids become null, and the 1.0 message takes no ids.
        /// </summary>
        public Versions.v1_0_0_0.Message.ToolOffsetsRequest Create(
            int p_machineId,
            string p_machineName,
            IEnumerable<string> p_paths,
            IEnumerable<string> p_toolOffsetList,
            string p_associatedId = "",
            string p_clientId = "")
        {
            // With m_version 1.2.1 a caller's tool offset list is not passed on and the 1.2 class
            // is built; with 1.3 the same call yields the latest class carrying the list.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return new Versions.v1_0_0_0.Message.ToolOffsetsRequest(p_machineId, p_machineName, p_paths);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return new Versions.v1_1_0_0.Message.ToolOffsetsRequest(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            else if(m_version < Version.Parse("1.3"))
            {
                // Same constructor arguments as the 1.1 branch; only the class differs, for 1.2 up
                // to but not including 1.3.
                return new Versions.v1_2_0_0.Message.ToolOffsetsRequest(p_machineId, p_machineName, p_paths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
            else
            {
                // default to latest version object
                return new Versions.v1_3_0_0.Message.ToolOffsetsRequest(p_machineId, p_machineName, p_paths, p_toolOffsetList)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_associatedId) ? p_associatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_clientId) ? p_clientId : null
                };
            }
        }

        /// <summary>
        ///   This method will deserialize the provided <paramref name="p_json"/> and convert it into a <see cref="Versions.v1_0_0_0.Message.ToolOffsetsRequest"/> object.
        /// </summary>
        /// <param name="p_json">The JSON to deserialize</param>
        /// <returns>An <see cref="Versions.v1_0_0_0.Message.ToolOffsetsRequest"/> object to access the JSON values</returns>
        public Versions.v1_0_0_0.Message.ToolOffsetsRequest Deserialize(string p_json)
        {
            // Reads JSON with default Json.NET settings into the class chosen by the same
            // thresholds as Create, returned as the 1.0 type.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.ToolOffsetsRequest>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.ToolOffsetsRequest>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                // use version 1.2
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.ToolOffsetsRequest>(p_json);
            }
            else
            {
                // default to latest version object
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.ToolOffsetsRequest>(p_json);
            }
        }
    }
}
