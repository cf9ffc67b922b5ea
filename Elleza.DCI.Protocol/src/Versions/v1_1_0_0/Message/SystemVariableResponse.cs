using System;
using System.Collections.Generic;

using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Class SystemVariableResponse.
    /// Implements the <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.SystemVariableResponse" />
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.SystemVariableResponse" />
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class SystemVariableResponse : Versions.v1_0_0_0.Message.SystemVariableResponse, IDCIMessageProperties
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
        /// Initializes a new instance of the <see cref="SystemVariableResponse" /> class.
        /// </summary>
        /// <param name="p_machineId">The p machine identifier.</param>
        /// <param name="p_machineName">Name of the p machine.</param>
        /// <param name="p_paths">The p paths.</param>
        public SystemVariableResponse(Int32 p_machineId, String p_machineName, IEnumerable<String> p_paths)
            : base(p_machineId, p_machineName, p_paths)
        {
        }
        #endregion
    }

}
