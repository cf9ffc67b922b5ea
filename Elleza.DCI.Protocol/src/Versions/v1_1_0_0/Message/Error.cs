using System;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Class Error.
    /// Implements the <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Error" />
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Error" />
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class Error : v1_0_0_0.Message.Error
    {
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="Error" /> class.
        /// </summary>
        /// <param name="p_intent">The p intent.</param>
        /// <param name="p_machineId">The p machine identifier.</param>
        /// <param name="p_machineName">Name of the p machine.</param>
        /// <param name="p_message">The p message.</param>
        [JsonConstructor]
        public Error(MessageIntent p_intent, Int32 p_machineId, String p_machineName, String p_message)
            : base(p_intent, p_machineId, p_machineName, p_message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Error" /> class.
        /// </summary>
        /// <param name="p_intent">The p intent.</param>
        /// <param name="p_request">The p request.</param>
        /// <param name="p_message">The p message.</param>
        public Error(MessageIntent p_intent, Versions.v1_0_0_0.Message.ADCIMessage p_request, String p_message)
            : base(p_intent, p_request, p_message)
        {
        }

        #endregion
    }

}
