using System;
using System.Collections.Generic;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Class CNCProgramRequest.
    /// Implements the <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.CNCProgramRequest" />
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.CNCProgramRequest" />
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class CNCProgramRequest : v1_0_0_0.Message.CNCProgramRequest, IDCIMessageProperties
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
        /// Initializes a new instance of the <see cref="CNCProgramRequest" /> class.
        /// </summary>
        /// <param name="p_sProgramId">The p s program identifier.</param>
        /// <param name="p_machineId">The p machine identifier.</param>
        /// <param name="p_machineName">Name of the p machine.</param>
        /// <param name="p_paths">The p paths.</param>
        public CNCProgramRequest(String p_sProgramId, Int32 p_machineId, String p_machineName, IEnumerable<String> p_paths)
            : base(p_sProgramId, p_machineId, p_machineName, p_paths)
        {
        }
        #endregion
    }
}
