/*
 * Labels one period group with a description and holds that period's EquipmentStatusData entries;
 * EquipmentPerPeriodData keeps a list of these groups.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
    [DataContract(Name = "EquipmentPerPeriodGroupData")][Serializable]
    public class EquipmentPerPeriodGroupData
    {
      [DataMember]
      public string description { get; set; }
      [DataMember]
      public List<EquipmentStatusData> equipmentStatusData { get; set; }

    }
}
