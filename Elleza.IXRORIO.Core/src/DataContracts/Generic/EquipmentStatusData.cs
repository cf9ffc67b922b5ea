/*
 * One equipment status entry in a report: which status it is, its color and identifier, duration
 * with display strings, percentage, cumulative share, occurrence count and the users involved. It
 * can hold a list of EquipmentData, and EquipmentData holds a list of EquipmentStatusData, so the
 * two types nest recursively.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
      [DataContract(Name = "EquipmentStatusData")][Serializable]
    public class EquipmentStatusData
    {
     /// <summary>
     /// The constructor gives users an empty list, but DataContractSerializer creates instances
     /// without running constructors. A deserialized object therefore has null users if the payload
     /// leaves them out.
     /// </summary>
     public EquipmentStatusData() {
       users = new List<UserData>();
     }

      [DataMember]
      public int id { get; set; }

      [DataMember]
      public int equipmentStatusId { get; set; }

      [DataMember]
      public int equipmentStatusTypeId { get; set; }

      [DataMember]
      public string equipmentStatusIdentifier { get; set; }

      [DataMember]
      public string equipmentStatusDescription { get; set; }

      [DataMember]
      public int equipmentStatusColor { get; set; }

      [DataMember]
      public double duration { get; set; }

      [DataMember]
      public string durationDisplay { get; set; }

       [DataMember]
      public string durationTotalDisplay { get; set; }
       
      [DataMember]
      public decimal percentage { get; set; }

      [DataMember]
      public decimal cumulative { get; set; }
      [DataMember]
      public bool isGeneralStatus { get; set; }

      [DataMember]
      public double totalHours { get; set; }

      [DataMember]
      public DateTimeOffset startDateTime { get; set; }

      [DataMember]
      public List<UserData> users { get; set; }

      [DataMember]
      public int occurrence { get; set; }


      /// <summary>
      /// These optional members are skipped on output while they hold their default, for example a
      /// UserId of 0 or a null GoodParts.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public decimal cutOffPercentage { get; set; }

      [DataMember(EmitDefaultValue = false)]
      public List<EquipmentData> equipmentData { get; set; }


      [DataMember(EmitDefaultValue = false)]
      public string shiftNames { get; set; }

      [DataMember(EmitDefaultValue = false)]
      public int UserId { get; set; }

      [DataMember(EmitDefaultValue = false)]
      public string UserName { get; set; }
      [DataMember(EmitDefaultValue = false)]
      public int? GoodParts { get; set; }
      [DataMember(EmitDefaultValue = false)]
      public int? ScrapParts { get; set; }
      [DataMember]
      public string equipmentStatusTypeName_resourceKey { get; set; }
      [DataMember]
      public string equipmentName { get; set; }
    }
}
