/*
 * Two chart option contracts: sort settings with a primary sort type, a secondary sort type and an
 * ordinal list, and five OEE summary flags for availability, performance, quality, OEE and target.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class ChartSortingOptionsSettings
    {
        [DataMember(Order = 1)]
        public int SortTypeId { get; set; }

        /// <summary>
        /// The class never creates this list, so it may be null after construction.
        /// </summary>
        [DataMember(Order = 2)]
        public List<int> ListOrdinals { get; set; }

        [DataMember(Order = 3)]
        public int SecondarySortTypeId { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "")]
    public class ChartConfigOEESummaryOptionsSettings
    {
        [DataMember(Order = 1)]
        public bool Availability { get; set; }

        [DataMember(Order = 2)]
        public bool Performance { get; set; }

        [DataMember(Order = 3)]
        public bool Quality { get; set; }

        [DataMember(Order = 4)]
        public bool OEE { get; set; }

        [DataMember(Order = 5)]
        public bool Target { get; set; }
    }
}
