/*
 * Current part-number run for one equipment: the part id and number, a start time, a duration
 * string, good, scrap and reject counts, a CurrentlyActive int and scrap notes.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
  [DataContract]
  public class EquipmentCurrentPartNumberData : ACurrentEquipmentData
  {
    [DataMember(EmitDefaultValue = false)]
    public int partNumberId { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string partNumber { get; set; }

    /// <summary>
    /// A null StartTime is omitted from the output.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<DateTime> StartTime { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string Duration { get; set; }

    /// <summary>
    /// Counts of zero are not written because EmitDefaultValue is false, so a reader must treat a
    /// missing count as zero.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int GoodPartCount { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public int ScrapPartCount { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public int RejectPartCount { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public int CurrentlyActive { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string ScrapNotes { get; set; }
  }
}
