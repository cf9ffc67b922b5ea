/*
 * Extends the 1.2 discrete data message for 1.3 with two optional-stop string fields, counts them
 * toward HasData and merges them in AddDataFrom. Merging runs the base merge first. It then copies
 * each new field only when the source is a 1.3 DiscreteData with a non-empty value and the
 * subscription filter allows that field.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class DiscreteData : Versions.v1_2_0_0.Message.DiscreteData
    {
        /// <summary>
        /// NullValueHandling.Include writes this key as null rather than omitting it; the same
        /// holds for OptionalStopState.
        /// </summary>
        [JsonProperty(Order = 33, NullValueHandling = NullValueHandling.Include)]
        public string OptionalStopButtonEngaged { get; set; }

        [JsonProperty(Order = 34, NullValueHandling = NullValueHandling.Include)]
        public string OptionalStopState { get; set; }


        [JsonIgnore]
        public override bool HasData
        {
            get
            {
                // True when the base reports data or either new field is non-empty; an empty
                // string counts as no data.
                return base.HasData || !string.IsNullOrEmpty(this.OptionalStopButtonEngaged) || !string.IsNullOrEmpty(this.OptionalStopState);
            }
        }

        public override void AddDataFrom(Versions.v1_0_0_0.Message.DiscreteData p_discrete, IEnumerable<DCIStreamedDataSubscription> p_items = null)
        {
            base.AddDataFrom(p_discrete, p_items);

            // A source of an older DiscreteData class casts to null, so both new-field blocks
            // below are skipped for it.
            var discrete = p_discrete as DiscreteData;

            if (!string.IsNullOrEmpty(discrete?.OptionalStopButtonEngaged))
            {
                // A null filter copies the field regardless; otherwise it is copied only when the
                // OptionalStopButtonEngaged subscription is listed.
                if (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.OptionalStopButtonEngaged))
                {
                    this.OptionalStopButtonEngaged = discrete.OptionalStopButtonEngaged;
                }
            }
            // An empty source value leaves the current value in place instead of clearing it.
            if (!string.IsNullOrEmpty(discrete?.OptionalStopState))
            {
                if (p_items == null || p_items.Any(x => x == DCIStreamedDataSubscription.OptionalStopState))
                {
                    this.OptionalStopState = discrete.OptionalStopState;
                }
            }
        }
    }
}
