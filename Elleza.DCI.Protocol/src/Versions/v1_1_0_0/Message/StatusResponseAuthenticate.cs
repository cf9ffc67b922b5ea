using System;

using Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Class StatusResponseAuthenticate.
    /// Implements the <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.StatusResponseAuthenticate" />
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.StatusResponseAuthenticate" />
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class StatusResponseAuthenticate : v1_0_0_0.Message.StatusResponseAuthenticate
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusResponseAuthenticate" /> class.
        /// </summary>
        /// <param name="p_bIncludeMachineInfo">if set to <c>true</c> [p b include machine information].</param>
        /// <param name="p_iMachineId">The p i machine identifier.</param>
        /// <param name="p_sMachineName">Name of the p s machine.</param>
        public StatusResponseAuthenticate(Boolean p_bIncludeMachineInfo = false, Int32 p_iMachineId = 0, string p_sMachineName = null)
            : base(p_bIncludeMachineInfo, p_iMachineId, p_sMachineName)
        {
        }
        #endregion
    }
}
