/*
 * Abstract base that gives each current-equipment data contract an EquipmentId, which is left out
 * of serialized output when it is zero.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
  [DataContract]
  public abstract class ACurrentEquipmentData
  {
    [DataMember(EmitDefaultValue = false)]
    public int EquipmentId { get; set; }


    protected ACurrentEquipmentData()
    {

    }
  }
}
