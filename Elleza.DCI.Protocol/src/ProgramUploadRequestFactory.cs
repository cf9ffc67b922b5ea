using System;
using Elleza.DCI.Protocol.Versions.v1_3_0_0.Message;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol
{
    /// <summary>
    /// Program upload exists only from version 1.3 onward, so there is a single message class and
    /// no branching by version.
    /// </summary>
    public class ProgramUploadRequestFactory : ADCIMessageVersionFactory
    {
        public ProgramUploadRequestFactory(string p_version) : base(p_version)
        {
        }
        /// <summary>
        /// Factory method for creating request objects of type <see cref="Versions.v1_3_0_0.Message.ProgramUploadRequest"/>.
        /// 
        /// In case a version does not offer the type ProgramUploadRequest - an exception will be thrown.
        /// </summary>
        /// <returns>A ProgramUploadRequest.</returns>
        public Versions.v1_3_0_0.Message.ProgramUploadRequest Create(int p_machineId, string p_machineName, string p_programIdentifier, ProgramUploadRequest.ProgramFormats p_programForm, string p_program, string p_associatedId = "", string p_clientId = "")
        {
            // Versions 1.2.x and older throw, and the check runs before any argument is looked at.
            if (m_version < Version.Parse("1.3")) throw new Exception(string.Format("Request type \"ProgramUploadRequest\" is not available for version \"{0}\".", m_version));

            return new Versions.v1_3_0_0.Message.ProgramUploadRequest(p_machineId, p_machineName, p_programIdentifier, p_programForm, p_program)
            {
                AssociatedId = string.IsNullOrEmpty(p_associatedId) ? null : p_associatedId,
                ClientId = string.IsNullOrEmpty(p_clientId) ? null : p_clientId
            };
        }

        /// <summary>
        /// Factory method for deserializing objects of type <see cref="Versions.v1_3_0_0.Message.ProgramUploadRequest"/>.
        /// 
        /// In case a version does not offer the type ProgramUploadRequest - an exception will be thrown.
        /// </summary>
        /// <returns>A ProgramUploadRequest.</returns>
        public Versions.v1_3_0_0.Message.ProgramUploadRequest Deserialize(string p_json)
        {
            // Reading is refused for the same versions that creation refuses, so both directions
            // stay consistent.
            if (m_version < Version.Parse("1.3")) throw new Exception(string.Format("Request type \"ProgramUploadRequest\" is not available for version \"{0}\".", m_version));

            return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.ProgramUploadRequest>(p_json);
        }
    }
}
