using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Class ParameterFileResponse.
    /// Implements the <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.ParameterFileResponse" />
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.ParameterFileResponse" />
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class ParameterFileResponse : Versions.v1_0_0_0.Message.ParameterFileResponse, IDCIMessageProperties
    {
        /// <summary>
        /// Gets or sets the associated identifier.
        /// </summary>
        /// <value>The associated identifier.</value>
        public string AssociatedId { get; set; }

        /// <summary>
        /// Gets or sets the client identifier.
        /// </summary>
        /// <value>The client identifier.</value>
        public string ClientId { get; set; }
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterFileResponse" /> class.
        /// </summary>
        /// <param name="p_sFilePath">The p s file path.</param>
        /// <param name="p_machineId">The p machine identifier.</param>
        /// <param name="p_machineName">Name of the p machine.</param>
        public ParameterFileResponse(string p_sFilePath, int p_machineId, string p_machineName) : base(p_sFilePath, p_machineId, p_machineName)
        {
        }
        #endregion
    }

}
