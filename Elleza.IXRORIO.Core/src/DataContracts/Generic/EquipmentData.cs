/*
 * One piece of equipment's status breakdown for reports: a list of EquipmentStatusData entries
 * plus summary figures such as duration, occurrence, percentage and cumulative share. The
 * eConnectionStatus enum is nested in the class, so callers name it
 * EquipmentData.eConnectionStatus.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
      [DataContract(Name = "EquipmentData")][Serializable]
    public class EquipmentData
    {
      /// <summary>
      /// Connection status of equipment reached through the PC link (0 and 1 are the plain
      /// DCS offline and online states).
      /// </summary>
      public enum eConnectionStatus
      {
         DCSByPCStatusOffline = 2,
         DCSByPCStatusOnline = 3,
         DCSByPCAndDCSStatusOffline = 4,
         DCSByPCAndDCSStatusOnline = 5
      }


      [DataMember]
      public int id { get; set; }

      [DataMember]
      public string name { get; set; }

      [DataMember]
      public string equipmentDescription { get; set; }

      [DataMember]
      public string shiftNames { get; set; }

      [DataMember]
      public List<EquipmentStatusData> equipmentStatusData { get; set; }

      /// <summary>
      /// With EmitDefaultValue false, DataContractSerializer omits this member and the ones below
      /// whenever they hold their type default. A duration or percentage of 0 is absent from the
      /// payload and reads back as 0.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public double duration { get; set; }

      [DataMember(EmitDefaultValue = false)]
      public int occurrence { get; set; }

      [DataMember(EmitDefaultValue = false)]
      public decimal percentage { get; set; }

      [DataMember(EmitDefaultValue = false)]
      public decimal cumulative { get; set; }

      [DataMember(EmitDefaultValue = false)]
      public decimal cutOffPercentage { get; set; }

      [DataMember(EmitDefaultValue = false)]
      public double totalHours { get; set; }

      [DataMember(EmitDefaultValue = false)]
      public int equipmentId { get; set; }
    }
}
