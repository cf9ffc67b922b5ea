/*
 * Describes equipment selection as a tree of plants. Each plant holds groups and its own equipment
 * ids, and each group holds equipment ids.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting
{
    [DataContract(Namespace = "")]
    public class EquipmentMappingFilter
    {
        [DataMember(EmitDefaultValue = false)]
        public List<EquipmentMappingPlantFilter> plants { get; set; }
    }

    public class EquipmentMappingPlantFilter
    {
        /// <summary>
        /// Because EmitDefaultValue is false, a plant of 0 is not written out, just like a null
        /// list.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int plant { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<EquipmentMappingGroupFilter> groups { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<int> equipment { get; set; }
    }
    public class EquipmentMappingGroupFilter
    {
        /// <summary>
        /// As with plant, a group number of 0 is omitted when the object is serialized.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int group { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<int> equipment { get; set; }
    }
}
