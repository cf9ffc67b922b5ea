/*
 * Bundles one equipment's id and name with its current status, part number, PPH, user, custom
 * command, work order and command sections into one data contract. Every member has
 * EmitDefaultValue false, so a zero id and any null section are left out of the serialized form.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
  [DataContract]
  public class AllCurrentEquipmentData
  {

    [DataMember(EmitDefaultValue = false)]
    public int EquipmentId { get; set; }


    [DataMember(EmitDefaultValue = false)]
    public string EquipmentName { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public EquipmentCurrentStatusData2 EquipmentStatus { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public EquipmentCurrentPartNumberData PartNumberData { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public EquipmentCurrentPartNumberPPHData PPHData { get; set; }


    [DataMember(EmitDefaultValue = false)]
    public EquipmentCurrentUserData UserData { get; set; }


    [DataMember(EmitDefaultValue = false)]
    public EquipmentCurrentCustomCommandData CustomCommandData { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public EquipmentCurrentWorkOrderData WorkOrderData { get; set; }

    [DataMember(EmitDefaultValue = false)]
    public EquipmentCurrentCommandData CommandData { get; set; }

  
    /// <summary>
    /// Only the id and name are set here, and every section stays null until it is assigned, so a
    /// fresh object serializes with just those two members.
    /// </summary>
    public AllCurrentEquipmentData(int pEquipmentId, string pEquipmentName)
    {
      EquipmentId = pEquipmentId;
      EquipmentName = pEquipmentName;
    }
  }

}
