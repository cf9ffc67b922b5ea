using System;
using Elleza.DCI.Protocol.Versions.v1_3_0_0.Message;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol
{
    /// <summary>
    /// The response to a program upload, available only from version 1.3 onward.
    /// </summary>
    public class ProgramUploadResponseFactory : ADCIMessageVersionFactory
    {
        public ProgramUploadResponseFactory(string p_version) : base(p_version)
        {
        }
        /// <summary>
        /// Factory method for creating response objects of type <see cref="Versions.v1_3_0_0.Message.ProgramUploadResponse"/>.
        /// 
        /// In case a version does not offer the type ProgramUploadResponse - an exception will be thrown.
        /// </summary>
        /// <returns>A ProgramUploadResponse.</returns>
        public Versions.v1_3_0_0.Message.ProgramUploadResponse Create(int p_machineId, string p_machineName, Versions.v1_0_0_0.Message.ADCIMessage.MessageResponseStatus p_result, string p_associatedId = "", string p_clientId = "")
        {
            // Any version before 1.3 throws, which keeps it in line with the request factory.
            if (m_version < Version.Parse("1.3")) throw new Exception(string.Format("Response type \"ProgramUploadResponse\" is not available for version \"{0}\".", m_version));

            // The status uses the MessageResponseStatus enum from v1_0_0_0 for every version.
            return new Versions.v1_3_0_0.Message.ProgramUploadResponse(p_machineId, p_machineName, p_result)
            {
                AssociatedId = string.IsNullOrEmpty(p_associatedId) ? null : p_associatedId,
                ClientId = string.IsNullOrEmpty(p_clientId) ? null : p_clientId
            };
        }

        /// <summary>
        /// Factory method for deserializing objects of type <see cref="Versions.v1_3_0_0.Message.ProgramUploadResponse"/>.
        /// 
        /// In case a version does not offer the type ProgramUploadResponse - an exception will be thrown.
        /// </summary>
        /// <returns>A ProgramUploadResponse.</returns>
        public Versions.v1_3_0_0.Message.ProgramUploadResponse Deserialize(string p_json)
        {
            // Reading a response under a version older than 1.3 also throws.
            if (m_version < Version.Parse("1.3")) throw new Exception(string.Format("Response type \"ProgramUploadResponse\" is not available for version \"{0}\".", m_version));

            return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.ProgramUploadResponse>(p_json);
        }
    }
}
