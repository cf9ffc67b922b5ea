using System;
using System.Collections.Generic;

using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Class StatusResponse.
    /// Implements the <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.StatusResponse" />
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.StatusResponse" />
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public abstract class StatusResponse : v1_0_0_0.Message.StatusResponse, IDCIMessageProperties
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
        /// Initializes a new instance of the <see cref="StatusResponse" /> class.
        /// </summary>
        /// <param name="p_bIncludeMachineInfo">if set to <c>true</c> [p b include machine information].</param>
        /// <param name="p_iMachineId">The p i machine identifier.</param>
        /// <param name="p_sMachineName">Name of the p s machine.</param>
        /// <param name="p_sPaths">The p s paths.</param>
        public StatusResponse(Boolean p_bIncludeMachineInfo = false, Int32 p_iMachineId = 0, String p_sMachineName = null, IEnumerable<String> p_sPaths = null)
            : base(p_bIncludeMachineInfo, p_iMachineId, p_sMachineName, p_sPaths)
        {
        }

        #endregion
    }
}
