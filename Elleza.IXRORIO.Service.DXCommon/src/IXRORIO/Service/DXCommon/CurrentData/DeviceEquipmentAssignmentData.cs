/*
 * Data contract holding an assignment type string and an array of equipment ids; a null type or
 * array is left out when serialized.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
  [DataContract()]
  public class DeviceEquipmentAssignmentData
  {
    [DataMember(EmitDefaultValue = false)]
    public string AssignmentType { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public int[] EquipmentIds { get; set; }
    
  }
}
