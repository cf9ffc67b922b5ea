/*
 * Holds the PPH plan and percentage for one equipment.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Service.DXCommon.CurrentData
{
  [DataContract]
  public class EquipmentCurrentPartNumberPPHData : ACurrentEquipmentData
  {
    /// <summary>
    /// EmitDefaultValue is true here, so a zero plan or percentage is still written, unlike the
    /// members of the other contracts.
    /// </summary>
    [DataMember(EmitDefaultValue = true)]
    public int PPHPlan { get; set; }

    [DataMember(EmitDefaultValue = true)]
    public double PPHPct { get; set; }
  }
}
