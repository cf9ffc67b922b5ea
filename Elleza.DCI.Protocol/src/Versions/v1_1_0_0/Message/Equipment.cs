using System;
using System.Collections.Generic;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Licenses default to null when not given and are passed to the base as they are.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class Equipment : Versions.v1_0_0_0.Message.Equipment
    {
        #region Construction

        public Equipment(Int32 p_id, String p_name, List<Versions.v1_0_0_0.Message.License> p_licenses = null)
            : base(p_id, p_name, p_licenses)
        {
        }
        #endregion
        #region Functions

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A <see cref="T:System.String"></see> that represents the current object.</returns>
        public override string ToString()
        {
            // Delegates to the base, so the text form matches the older version.
            return base.ToString();
        }
        #endregion
    }
}
