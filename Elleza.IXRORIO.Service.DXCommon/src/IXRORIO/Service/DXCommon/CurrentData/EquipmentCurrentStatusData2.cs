/*
 * Current status of one equipment: a status id and description, a general and a specific status
 * with their colors, a resource key id, a duration string, a start time, notes and an equipment
 * name.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
  [DataContract]
  public class EquipmentCurrentStatusData2 : ACurrentEquipmentData
  {
    /// <summary>
    /// A status id of zero is not written, so readers cannot tell a zero id from an unset one.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int EquipmentStatusId { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string EquipmentName { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string EquipmentStatusDescription { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string GeneralStatusColor { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string SpecificStatusColor { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string Duration { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string StatusResourceKeyId { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string GeneralStatus { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string SpecificStatus { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public Nullable<DateTime> StartTime { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string Notes { get; set; }
  }
}
