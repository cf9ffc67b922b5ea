/*
 * Version 1.1 discrete data message; it adds no members, and its merge only delegates to the 1.0
 * implementation.
 */
using System.Collections.Generic;
using System.Linq;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// Opt-in JSON where every marked member is required, as in the base.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn, ItemRequired = Required.Always)]
    public class DiscreteData : Versions.v1_0_0_0.Message.DiscreteData
    {
        #region Functions

        /// <summary>
        /// Adds data from the specified discrete into this instance.
        /// </summary>
        /// <param name="p_discrete"></param>
        /// <param name="p_items">The item.</param>
        public override void AddDataFrom(Versions.v1_0_0_0.Message.DiscreteData p_discrete, IEnumerable<DCIStreamedDataSubscription> p_items = null)
        {

            // Merging is left wholly to the 1.0 AddDataFrom, including how a null p_items is
            // handled.
            base.AddDataFrom(p_discrete, p_items);
        }
        #endregion
        #region Construction

        public DiscreteData()
            : base()
        {
        }
        #endregion

    }
}
