using System;
using System.Collections.Generic;

using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// AssociatedId and ClientId are not marked JsonProperty, so they stay off the wire under
    /// opt-in serialization.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class CNCProgramResponse : v1_0_0_0.Message.CNCProgramResponse, IDCIMessageProperties
    {
        #region Properties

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
        #endregion
        #region Construction

        /// <summary>
        /// The paths are passed through to the base unchanged.
        /// </summary>
        public CNCProgramResponse(Int32 p_machineId, String p_machineName, IEnumerable<String> p_paths)
            : base(p_machineId, p_machineName, p_paths)
        {
        }
        #endregion
    }
}
