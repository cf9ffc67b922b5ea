using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Equipment ids and the time range of the current shift for a group
    /// </summary>
    [Serializable]
    [DataContract]
    public class GroupCurrentShiftData
    {
        /// <summary>
        /// No namespace is given on the DataContract, so the default one derived from the CLR
        /// namespace applies. All three members are always emitted, including a null list.
        /// </summary>
        [DataMember]
        public List<int> EquipmentIds { get; set; }

        [DataMember]
        public DateTimeOffset StartDateTime { get; set; }

        [DataMember]
        public DateTimeOffset StopDateTime { get; set; }
    }
}
