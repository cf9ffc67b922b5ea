using System;
using System.Collections.Generic;

using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Class StatusResponseDataSubscriptions.
    /// Implements the <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.StatusResponseDataSubscriptions" />
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.StatusResponseDataSubscriptions" />
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class StatusResponseDataSubscriptions : v1_0_0_0.Message.StatusResponseDataSubscriptions, IDCIMessageProperties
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
        /// Initializes a new instance of the <see cref="StatusResponseDataSubscriptions" /> class.
        /// </summary>
        /// <param name="p_iMachineId">The p i machine identifier.</param>
        /// <param name="p_sMachineName">Name of the p s machine.</param>
        /// <param name="p_sPaths">The p s paths.</param>
        public StatusResponseDataSubscriptions(Int32 p_iMachineId, string p_sMachineName, IEnumerable<string> p_sPaths)
            : base(p_iMachineId, p_sMachineName, p_sPaths)
        {
        }
        #endregion
    }
}
