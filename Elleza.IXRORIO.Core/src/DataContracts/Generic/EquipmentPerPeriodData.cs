/*
 * One piece of equipment in a per-period report: identity, shift names and a list of period
 * groups. Each group holds its own EquipmentStatusData list, giving a nesting of equipment, then
 * period, then status.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
 [DataContract(Name = "EquipmentPerPeriodData")][Serializable]
    public class EquipmentPerPeriodData
    {

		 [DataMember]
		 public int id { get; set; }

		 [DataMember]
		 public string name { get; set; }

		 [DataMember]
		 public string equipmentDescription { get; set; }

		 [DataMember]
		 public string shiftNames { get; set; }

		 [DataMember]
     public List<EquipmentPerPeriodGroupData> equipmentPerPeriodGroupData { get; set; }

    }
}
