/*
 * Version 1.1 subscription update that replaces the separate macro and system variable lists with
 * one Variables list, and adds AssociatedId and ClientId.
 */
using System;
using System.Collections.Generic;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    [JsonObject(MemberSerialization.OptIn)]
    public class DataSubscriptionsUpdate : v1_0_0_0.Message.DataSubscriptionsUpdate, IDCIMessageProperties
    {
        #region Properties
        /// <summary>
        /// Hidden from JSON and always read as null; assigning it throws NotImplementedException,
        /// so callers must use Variables instead, and the same holds for SystemVariables below.
        /// </summary>
        [JsonIgnore]
        public override List<String> MacroVariables { get { return null; } set { throw new NotImplementedException("MacroVariables is deprecated in favor of Variables."); } }

        [JsonIgnore]
        public override List<String> SystemVariables { get { return null; } set { throw new NotImplementedException("SystemVariables is deprecated in favor of Variables."); } }


        /// <summary>
        /// Written tenth and left out when null.
        /// </summary>
        [JsonProperty(Order = 10, NullValueHandling = NullValueHandling.Ignore)]
        public virtual List<String> Variables { get; set; }

        /// <summary>
        /// These two have no JsonProperty, so opt-in serialization neither writes nor reads them.
        /// </summary>
        public string AssociatedId { get; set; }
        public string ClientId { get; set; }
        #endregion
        #region Construction

        public DataSubscriptionsUpdate(Int32 p_machineId, String p_machineName, IEnumerable<String> p_paths) : base(p_machineId, p_machineName, p_paths)
        {
        }
        #endregion
    }
}
