using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol
{
    /// <summary>
    /// Builds and reads variable requests, which exist from version 1.1 onward.
    /// </summary>
    public class VariableRequestFactory : ADCIMessageVersionFactory
    {
        public VariableRequestFactory(string p_version) : base(p_version)
        {
        }
        /// <summary>
        /// Factory method for creating request objects of type <see cref="Versions.v1_1_0_0.Message.VariableRequest"/>.
        /// 
        /// In case a version does not offer the type VariableRequest - an exception will be thrown.
        /// </summary>
        /// <returns>A VariableRequest.</returns>
        public Versions.v1_1_0_0.Message.VariableRequest Create(int p_machineId, string p_machineName, IEnumerable<string> p_paths, string p_associatedId = "", string p_clientId = "")
        {
            // The message says "Variable" rather than "VariableRequest" when a version below 1.1
            // is refused.
            if (m_version < Version.Parse("1.1")) throw new Exception(string.Format("Request type \"Variable\" is not available for version \"{0}\".", m_version));

            // The paths are passed on unchanged, and the class is chosen by version range: below
            // 1.2, below 1.3, or 1.3 and later.
            if (m_version < Version.Parse("1.2")) return new Versions.v1_1_0_0.Message.VariableRequest(p_machineId, p_machineName, p_paths)
            {
                AssociatedId = string.IsNullOrEmpty(p_associatedId) ? null : p_associatedId,
                ClientId = string.IsNullOrEmpty(p_clientId) ? null : p_clientId
            };
            else if (m_version < Version.Parse("1.3")) return new Versions.v1_2_0_0.Message.VariableRequest(p_machineId, p_machineName, p_paths)
            {
                AssociatedId = string.IsNullOrEmpty(p_associatedId) ? null : p_associatedId,
                ClientId = string.IsNullOrEmpty(p_clientId) ? null : p_clientId
            };
            else return new Versions.v1_3_0_0.Message.VariableRequest(p_machineId, p_machineName, p_paths)
            {
                AssociatedId = string.IsNullOrEmpty(p_associatedId) ? null : p_associatedId,
                ClientId = string.IsNullOrEmpty(p_clientId) ? null : p_clientId
            };
        }

        /// <summary>
        /// Factory method for deserializing objects of type <see cref="Versions.v1_1_0_0.Message.VariableRequest"/>.
        /// 
        /// In case a version does not offer the type VariableRequest - an exception will be thrown.
        /// </summary>
        /// <returns>A VariableRequest.</returns>
        public Versions.v1_1_0_0.Message.VariableRequest Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1")) throw new Exception(string.Format("Request type \"Variable\" is not available for version \"{0}\".", m_version));

            // The JSON is read into the class for the agreed version, and the result is returned
            // as the v1_1_0_0 base type.
            if (m_version < Version.Parse("1.2")) return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.VariableRequest>(p_json);
            else if (m_version < Version.Parse("1.3")) return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.VariableRequest>(p_json);
            else return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.VariableRequest>(p_json);
        }
    }
}
