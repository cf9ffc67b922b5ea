/*
 * Primary sort orders 1 to 5; ResourceKey drops the underscores, so General_Equipment_Status
 * carries the key GeneralEquipmentStatus.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ChartSortingOptions
    {
        [ResourceKey("EquipmentName")]
        Equipment_Name = 1,

        [ResourceKey("GeneralEquipmentStatus")]
        General_Equipment_Status = 2,

        [ResourceKey("SpecificEquipmentStatus")]
        Specific_Equipment_Status = 3,

        [ResourceKey("GeneralStatusDuration")]
        General_Status_Duration = 4,

        [ResourceKey("SpecificStatusDuration")]
        Specific_Status_Duration = 5
    }
}
