/*
 * Version 1.1 subscription path that hides the 1.0 variable dictionaries behind a single Variables
 * dictionary. MacroVariables and SystemVariables are redeclared with new: they read as null and
 * throw NotImplementedException when set. Json.NET calls the ShouldSerialize methods by property
 * name to decide whether to write each property. All of them keep their 1.0 behavior except the
 * added ShouldSerializeVariables.
 */
using System;
using System.Collections.Generic;
using Elleza.IXRORIO.Core;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path
{
    /// <summary>
    /// There is no ItemRequired here, so marked members may be missing when JSON is read.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class DataSubscriptionsPath : Versions.v1_0_0_0.Message.Path.DataSubscriptionsPath
    {

        #region Properties

        /* Serialized */

        [JsonProperty(Order = 3, NullValueHandling = NullValueHandling.Ignore)]
        public new Dictionary<String, String> Variables { get; set; }

        /* Obsolete */

        [JsonProperty(Order = 3, NullValueHandling = NullValueHandling.Ignore)]
        public new Dictionary<String, String> MacroVariables { get { return null; } set { throw new NotImplementedException("MacroVariables is deprecated in favor of Variables."); } }

        /// <summary>
        /// The getter returns null and NullValueHandling is Ignore, so this key is never written,
        /// but reading JSON that contains it calls the throwing setter.
        /// </summary>
        [JsonProperty(Order = 4, NullValueHandling = NullValueHandling.Ignore)]
        public new Dictionary<String, String> SystemVariables { get { return null; } set { throw new NotImplementedException("SystemVariables is deprecated in favor of Variables."); } }

        #endregion
        #region Functions

        /// <summary>
        /// Shoulds the serialize discrete.
        /// </summary>
        /// <returns>Boolean.</returns>
        public override Boolean ShouldSerializeDiscrete()
        {
            return base.ShouldSerializeDiscrete();
        }

        /// <summary>
        /// Shoulds the serialize macro variables.
        /// </summary>
        /// <returns>Boolean.</returns>
        public override Boolean ShouldSerializeMacroVariables()
        {
            // The 1.0 check reads the 1.0 MacroVariables, not the null one declared here with new.
            return base.ShouldSerializeMacroVariables();
        }

        /// <summary>
        /// Shoulds the serialize system variables.
        /// </summary>
        /// <returns>Boolean.</returns>
        public override Boolean ShouldSerializeSystemVariables()
        {
            return base.ShouldSerializeSystemVariables();
        }

        /// <summary>
        /// Shoulds the serialize parameters.
        /// </summary>
        /// <returns>Boolean.</returns>
        public override Boolean ShouldSerializeParameters()
        {
            return base.ShouldSerializeParameters();
        }
        #endregion

        /// <summary>
        /// Shoulds the serialize variables.
        /// </summary>
        /// <returns>Boolean.</returns>
        public virtual Boolean ShouldSerializeVariables()
        {
            // A null Variables gives null > 0, which is false; an empty dictionary gives 0 > 0,
            // also false; one entry gives true.
            return this.Variables?.Count > 0;
        }

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSubscriptionsPath"/> class.
        /// </summary>
        public DataSubscriptionsPath()
            : base()
        {
        }
        #endregion
    }
}
