/*
 * Chart settings: type, grouping and part count type, exclusion bounds, a selected path, custom
 * variable ids and a notes type, serialized in Order sequence.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class ChartConfigSettingsOptionsSettings
    {
        [DataMember(Order = 1)]
        public int ChartTypeId { get; set; } //ChartTypeId

        [DataMember(Order = 2)]
        public int DisplayGroupingId { get; set; } //DisplayGroupingId

        [DataMember(Order = 3)]
        public int PartCountTypeId { get; set; } //PartCountTypeId

        /// <summary>
        /// Both exclusion bounds are kept as strings, not numbers, so they are stored unparsed.
        /// </summary>
        [DataMember(Order = 4)]
        public string ExcludeGreaterThanMin { get; set; }

        [DataMember(Order = 5)]
        public string ExcludeLessThanMin { get; set; }

        [DataMember(Order = 6)]
        public string PathSelected { get; set; }

        /// <summary>
        /// The class never creates this list, so it is null until it is assigned or filled by
        /// deserialization.
        /// </summary>
        [DataMember(Order = 7)]
        public List<int> CustomVariablesId { get; set; }

        [DataMember(Order = 8)]
        public int NotesTypeId { get; set; }
    }
}
