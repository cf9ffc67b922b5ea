using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol
{
    /// <summary>
    /// Builds and reads variable responses, which exist from version 1.1 onward. The constructor
    /// takes paths, the same as the request does.
    /// </summary>
    public class VariableResponseFactory : ADCIMessageVersionFactory
    {
        public VariableResponseFactory(string p_version) : base(p_version)
        {
        }
        /// <summary>
        /// Factory method for creating response objects of type <see cref="Versions.v1_1_0_0.Message.VariableResponse"/>.
        /// 
        /// In case a version does not offer the type VariableResponse - an exception will be thrown.
        /// </summary>
        /// <returns>A VariableResponse.</returns>
        public Versions.v1_1_0_0.Message.VariableResponse Create(int p_machineId, string p_machineName, IEnumerable<string> p_paths, string p_associatedId = "", string p_clientId = "")
        {
            // The message calls this a response type when a version below 1.1 is refused.
            if (m_version < Version.Parse("1.1")) throw new Exception(string.Format("Response type \"Variable\" is not available for version \"{0}\".", m_version));

            // Each version branch returns directly, so only versions of 1.3 and later reach the
            // final return.
            if (m_version < Version.Parse("1.2")) return new Versions.v1_1_0_0.Message.VariableResponse(p_machineId, p_machineName, p_paths)
            {
                AssociatedId = string.IsNullOrEmpty(p_associatedId) ? null : p_associatedId,
                ClientId = string.IsNullOrEmpty(p_clientId) ? null : p_clientId
            };
            else if (m_version < Version.Parse("1.3")) return new Versions.v1_2_0_0.Message.VariableResponse(p_machineId, p_machineName, p_paths)
            {
                AssociatedId = string.IsNullOrEmpty(p_associatedId) ? null : p_associatedId,
                ClientId = string.IsNullOrEmpty(p_clientId) ? null : p_clientId
            };
            // This is the path for 1.3 and every newer version, without an else.
            return new Versions.v1_3_0_0.Message.VariableResponse(p_machineId, p_machineName, p_paths)
            {
                AssociatedId = string.IsNullOrEmpty(p_associatedId) ? null : p_associatedId,
                ClientId = string.IsNullOrEmpty(p_clientId) ? null : p_clientId
            };
        }

        /// <summary>
        /// Factory method for deserializing objects of type <see cref="Versions.v1_1_0_0.Message.VariableResponse"/>.
        /// 
        /// In case a version does not offer the type VariableResponse - an exception will be thrown.
        /// </summary>
        /// <returns>A VariableResponse.</returns>
        public Versions.v1_1_0_0.Message.VariableResponse Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1")) throw new Exception(string.Format("Response type \"Variable\" is not available for version \"{0}\".", m_version));

            // Each version reads into its own class, the same as in Create.
            if (m_version < Version.Parse("1.2")) return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.VariableResponse>(p_json);
            else if (m_version < Version.Parse("1.3")) return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.VariableResponse>(p_json);
            else return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.VariableResponse>(p_json);
        }
    }
}
