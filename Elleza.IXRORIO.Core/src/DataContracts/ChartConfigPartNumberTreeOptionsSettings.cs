/*
 * Part selection for a part-number tree: an all-parts flag, a list of per-part settings, and
 * whether new parts are added dynamically.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class ChartConfigPartNumberTreeOptionsSettings : ICloneable
    {
        [DataMember(Order = 1)]
        public bool AllPartIds { get; set; }

        [DataMember(Order = 2)]
        public List<PartSettings> PartSettings { get; set; }

        [DataMember(Order = 3)]
        public bool DynamicallyAddNewPart { get; set; }
        /// <summary>
        /// The copy is shallow: the PartSettings list is shared between clone and original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
