/*
 * Common serialized fields describing which plants, report groups and equipment a web element
 * includes, and how they are grouped. The contract has an empty namespace and every member has
 * EmitDefaultValue false, so null strings and a null filter are left out. The lists are strings;
 * the derived settings class fills them as comma-separated ids.
 */
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.DynamicallyInclude
{
	[DataContract(Namespace = "")]
	public abstract class ADynamicallyIncludeEquipmentElements
	{
        [DataMember(EmitDefaultValue = false)]
        public string FilterGrouping { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentGrouping { get; set; }

        [DataMember(EmitDefaultValue = false)]
		public string PlantList { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ReportGroupList { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string DynamicallyIncludeEquipment { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentList { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentOrdinalList { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EquipmentMapping { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public EquipmentMappingFilter EquipmentMappingFilter { get; set; }
    }
}
