using System;

using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Class PollRateRequest.
    /// Implements the <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.PollRateRequest" />
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.PollRateRequest" />
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class PollRateRequest : v1_0_0_0.Message.PollRateRequest, IDCIMessageProperties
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
        /// Initializes a new instance of the <see cref="PollRateRequest" /> class.
        /// </summary>
        /// <param name="p_iPollRate">The p i poll rate.</param>
        /// <param name="p_machineId">The p machine identifier.</param>
        /// <param name="p_machineName">Name of the p machine.</param>
        public PollRateRequest(Int32 p_iPollRate, Int32 p_machineId, String p_machineName)
            : base(p_iPollRate, p_machineId, p_machineName)
        {
        }
        #endregion
    }

}
