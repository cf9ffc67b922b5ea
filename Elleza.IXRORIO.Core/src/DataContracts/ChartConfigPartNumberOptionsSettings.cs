/*
 * Part-number chart options for display grouping and part count type, cloneable.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class ChartConfigPartNumberOptionsSettings : ICloneable
    {
        /// <summary>
        /// Orders start at 3; only their relative order affects how members are serialized.
        /// </summary>
        [DataMember(Order = 3)]
        public int DisplayGrouping { get; set; }

        [DataMember(Order = 4)]
        public int PartCountTypeId { get; set; }
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
