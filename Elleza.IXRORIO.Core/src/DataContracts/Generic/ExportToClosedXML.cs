/*
 * Flat row types for exporting equipment status events and part count events, one object per
 * exported row. ExportToPartCountsEvent computes one read-only display column from the count
 * identifier and description.
 */
using System;

namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
  public class ExportToEquipmentStatusEvent
  {    
    public string EquipmentName { get; set; }
    public string EquipmentDescription {get; set; }
    public DateTimeOffset TimeStamp { get; set; }
    public string EquipmentStatusDescription { get; set; }
    public string EquipmentStatusType { get; set; }
    public byte StatusAction { get; set; }
    public byte GeneralStatusState { get; set; }    
    public int EquipmentStatusEventId { get; set; }    
    public string ShiftNames { get; set; }
    public string Notes { get; set; }
    public string DurationDisplay { get; set; }
  }

  public class ExportToPartCountsEvent
  {
    public string EquipmentName { get; set; }

    public DateTimeOffset TimeStamp { get; set; }

    public string PartNumber { get; set; }

    public string PartCountTypeName_resourceKey { get; set; }

    public string PartCountIdentifier { get; set; }

    public string PartCountDescription { get; set; }

    /// <summary>
    /// Joins the identifier and description as "identifier - description". "A1" with "Jam" gives
    /// "A1 - Jam", and "A1" with no description gives "A1". A null or empty identifier gives an
    /// empty string even when a description is set.
    /// </summary>
    public string PartCountDisplay
    {
      get
      {
        string partCountDisplay = string.Empty;

        if (!string.IsNullOrEmpty(PartCountIdentifier))
        {
          partCountDisplay = PartCountIdentifier;
          if (!string.IsNullOrEmpty(PartCountDescription))
          {
            if (!string.IsNullOrEmpty(partCountDisplay))
            {
              partCountDisplay += " - ";
            }

            partCountDisplay += PartCountDescription;
          }
        }

        return partCountDisplay;
      }     
    }

    public int Quantity { get; set; }
   
    public string ShiftNames { get; set; }
  }
}
