using System;
using System.Collections.Generic;

using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Class DataSubscriptionsStopResponse.
    /// Implements the <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.DataSubscriptionsStopResponse" />
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.DataSubscriptionsStopResponse" />
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class DataSubscriptionsStopResponse : Versions.v1_0_0_0.Message.DataSubscriptionsStopResponse, IDCIMessageProperties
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
        /// Initializes a new instance of the <see cref="DataSubscriptionsStopResponse" /> class.
        /// </summary>
        /// <param name="p_iMachineId">The p i machine identifier.</param>
        /// <param name="p_sMachineName">Name of the p s machine.</param>
        /// <param name="p_sPaths">The p s paths.</param>
        public DataSubscriptionsStopResponse(Int32 p_iMachineId, String p_sMachineName, IEnumerable<String> p_sPaths)
            : base(p_iMachineId, p_sMachineName, p_sPaths)
        {
        }
        #endregion
    }

}
