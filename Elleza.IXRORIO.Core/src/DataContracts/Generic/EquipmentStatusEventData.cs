/*
 * One equipment status event row: its own id, the history and status history it belongs to, server
 * and client timestamps, action and state codes, links to shifts, status descriptions and notes.
 */
using System;

namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
  [Serializable]
  public class EquipmentStatusEventData 
  {
    public int EquipmentStatusEventId { get; set; }
    public int EquipmentHistId { get; set; }
    public DateTimeOffset TimeStamp { get; set; }
    public int EquipmentStatusHistId { get; set; }
    /// <summary>
    /// StatusAction, GeneralStatusState and statusId are bytes, so each code lies between 0 and
    /// 255.
    /// </summary>
    public byte StatusAction { get; set; }
    public byte GeneralStatusState { get; set; }
    public Guid ClientGUID { get; set; }
    public Nullable<int> equipmentId { get; set; }
    public Nullable<int> equipmentStatusId { get; set; }
    public Nullable<int> shiftHistId { get; set; }
    public Nullable<int> shiftId { get; set; }
    public byte statusId { get; set; }
    public int equipmentStatusTypeId { get; set; }
    public int EquipmentParentStatusId { get; set; }
    public string GeneralStatusDescription { get; set; }
    public string SpecificStatusDescription { get; set; }
    public DateTimeOffset ClientTimeStamp { get; set; }
    public string Notes { get; set; }


  }
}
