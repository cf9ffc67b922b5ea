/*
 * Groups work orders into active, inactive and general lists. Each list is null until it is
 * assigned, and a null list is left out when serialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
  [DataContract]
  public class EquipmentWorkOrderData
  {
    [DataMember(EmitDefaultValue = false)]
    public List<EquipmentCurrentWorkOrderData> ActiveWorkOrders { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public List<EquipmentCurrentWorkOrderData> InactiveWorkOrders { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public List<EquipmentCurrentWorkOrderData> WorkOrders { get; set; }
  }

}
