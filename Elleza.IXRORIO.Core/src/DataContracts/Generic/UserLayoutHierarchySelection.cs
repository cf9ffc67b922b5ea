/*
 * Holds two strings, a display grouping and a display format, as a data contract.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [DataContract]
    public class UserLayoutHierarchySelection
    {
        [DataMember]
        public string DisplayGrouping { get; set; }
        [DataMember]
        public string DisplayFormat { get; set; }
    }
}
