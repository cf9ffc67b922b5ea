/*
 * Current custom command for one equipment, held as a command id and notes; a zero id and null
 * notes are not serialized.
 */
using System.Runtime.Serialization;


namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
  [DataContract]
  public class EquipmentCurrentCustomCommandData : ACurrentEquipmentData
  {
    [DataMember(EmitDefaultValue = false)]
    public int CustomCommandId { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public string CustomCommandNotes { get; set; }
  }
}
