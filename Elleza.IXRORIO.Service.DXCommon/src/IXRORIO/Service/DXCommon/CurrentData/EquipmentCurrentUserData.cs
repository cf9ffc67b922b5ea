/*
 * Name of the user currently active on one equipment; a null name is omitted.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
  [DataContract]
  public class EquipmentCurrentUserData : ACurrentEquipmentData
  {
    [DataMember(EmitDefaultValue = false)]
    public string ActiveUserName { get; set; }

  }
}
