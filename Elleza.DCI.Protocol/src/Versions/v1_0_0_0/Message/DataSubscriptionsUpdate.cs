/*
 * A request that sets what data a client subscribes to for a machine's paths: discrete items,
 * macro variables, system variables and Parameter entries. IsSubscribed is true when any of the
 * lists is non-empty. LicenseFeature depends on IsSubscribed, so an update whose lists are all
 * empty or null needs no license feature. The ShouldSerialize methods keep empty lists out of the
 * JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class DataSubscriptionsUpdate : ADCIRequestMessage
    {
        #region Nested Types

        #endregion

        /// <summary>
        /// Json.NET calls ShouldSerializeX before writing property X, so an empty list is dropped
        /// here as well as a null one.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 8)]
        public virtual List<string> Discrete { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 9)]
        public virtual List<string> MacroVariables { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 10)]
        public virtual List<string> SystemVariables { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 11)]
        public virtual List<Parameter> Parameters { get; set; }

        [JsonIgnore]
        public override MessageType MsgCategory
        {
            get { return MessageType.DataSubscriptionsUpdate; }
        }

        [JsonIgnore]
        public override MessageResponseType MsgResponseType
        {
            get { return MessageResponseType.Asynchronous; }
        }

        [JsonIgnore]
        public override bool RequiresAuthentication
        {
            get { return true; }
        }

        [JsonIgnore]
        public override LicenseFeature LicenseFeature
        {
            // For example, Discrete = ["a"] gives ProgramData, while four null or empty lists give
            // None.
            get { return (!IsSubscribed ? LicenseFeature.None : LicenseFeature.ProgramData); }
        }

        /// <summary>
        /// true if data subscriptions exist
        /// </summary>
        [JsonIgnore]
        public bool IsSubscribed
        {
            get
            {
                // For a null list, Count > 0 evaluates to null, which tests as false, so null and
                // empty lists both count as no subscription.
                if ((Discrete?.Count > 0) || (MacroVariables?.Count > 0) || (SystemVariables?.Count > 0) || (Parameters?.Count > 0))
                {
                    return true;
                }
                return false;
            }
        }

        [JsonIgnore]
        public override DCIEventType EventType
        {
            get { return DCIEventType.Data; }
        }


        public DataSubscriptionsUpdate(int p_machineId, string p_machineName, IEnumerable<string> p_paths) :
            base(p_machineId, p_machineName, p_paths)
        {

        }

        public bool ShouldSerializeDiscrete()
        {
            return Discrete?.Count > 0;
        }
        public bool ShouldSerializeMacroVariables()
        {
            return MacroVariables?.Count > 0;
        }
        public bool ShouldSerializeSystemVariables()
        {
            return SystemVariables?.Count > 0;
        }
        public bool ShouldSerializeParameters()
        {
            return Parameters?.Count > 0;
        }
    }
}
