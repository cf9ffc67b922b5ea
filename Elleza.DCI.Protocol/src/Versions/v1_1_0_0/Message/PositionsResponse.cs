using System;
using System.Collections.Generic;

using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Class PositionsResponse.
    /// Implements the <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.PositionsResponse" />
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.PositionsResponse" />
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class PositionsResponse : Versions.v1_0_0_0.Message.PositionsResponse, IDCIMessageProperties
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
        /// The paths go to the base. AssociatedId and ClientId are left unset and are not
        /// serialized, since under opt-in only members marked JsonProperty are written.
        /// </summary>
        public PositionsResponse(Int32 p_machineId, String p_machineName, IEnumerable<String> p_paths)
            : base(p_machineId, p_machineName, p_paths)
        {
        }

        #endregion
    }

}
