/*
 * Holds the current flash, message and alarm command strings for one equipment, with EquipmentId
 * inherited from the base; null strings are omitted.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
  [DataContract]
  public class EquipmentCurrentCommandData : ACurrentEquipmentData
  {
    [DataMember(EmitDefaultValue = false)]
    public string CommandFlash { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string CommandMessage { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string CommandAlarm { get; set; }

  }
}
