/*
 * Current state of one work order on one equipment. It holds the order number, operation and part
 * number, the build quantity, schedule and actual times, and a projected finish with a message. It
 * also holds good and scrap part tallies split into confirmed, new and to-confirm amounts, plus an
 * ordinal and a status id.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
  [DataContract]
  public class EquipmentCurrentWorkOrderData : ACurrentEquipmentData
  {
    [DataMember(EmitDefaultValue = false)] 
    public string WorkOrderNumber { get; set; } 

    [DataMember(EmitDefaultValue = false)] 
    public string Operation { get; set; } 

    [DataMember(EmitDefaultValue = false)] 
    public string PartNumber { get; set; }

    /// <summary>
    /// Nullable numbers and dates are omitted only when they are null, so a real zero count is
    /// still written, unlike the plain int Ordinal and StatusId.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int? BuildQuantity { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public DateTime? ScheduleStart { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public DateTime? StartTime { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public DateTime? DueDate { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public DateTime? FinishTime { get; set; }

    /// <summary>
    /// An Ordinal of zero is dropped from the output because EmitDefaultValue is false on a plain
    /// int; the same applies to StatusId.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int Ordinal { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public DateTime? ProjectedFinishTime { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public DateTime? LastConfirmedTime { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public int? GoodPartsConfirmed { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public int? GoodPartsNew { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public int? GoodPartsToConfirm { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public int? ScrapPartsConfirmed { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public int? ScrapPartsNew { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public int? ScrapPartsToConfirm { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string ProjectedFinishMessage { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public int StatusId { get; set; }
  }
}
