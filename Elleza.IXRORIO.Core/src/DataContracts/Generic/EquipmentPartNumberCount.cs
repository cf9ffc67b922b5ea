/*
 * Links an equipment id, a part number id and a part count id to one integer quantity.
 */
namespace  Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class EquipmentPartNumberCount
    {     
      public int equipmentId { get; set; }     
      public int partNumberId { get; set; }    
      public int partCountId { get; set; }    
      public int quantity { get; set; }
     
     }
}
