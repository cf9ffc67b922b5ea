/*
 * Version 1.1 work offset whose Spindles hides the 1.0 member with a sequence of OffsetSpindle.
 */
using System.Collections.Generic;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class WorkOffset : Versions.v1_0_0_0.Message.WorkOffset
    {
        #region Properties

        /// <summary>
        /// Written second; because it is declared new, code typed as the 1.0 WorkOffset still sees
        /// the base Spindles.
        /// </summary>
        [JsonProperty(Order = 2)]
        public new IEnumerable<OffsetSpindle> Spindles { get; set; }

        #endregion
        #region Construction

        public WorkOffset() : base()
        {
        }
        #endregion
    }
}
