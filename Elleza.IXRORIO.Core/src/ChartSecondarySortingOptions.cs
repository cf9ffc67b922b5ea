/*
 * Secondary sort orders 1 to 5; each ResourceKey attribute gives the member name without its
 * underscores.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ChartSecondarySortingOptions
    {
        [ResourceKey("EquipmentName")]
        Equipment_Name = 1,

        [ResourceKey("StatusDurationAscending")]
        Status_Duration_Ascending = 2,

        [ResourceKey("StatusDurationDescending")]
        Status_Duration_Descending = 3,

        [ResourceKey("Ascending")]
        Ascending = 4,

        [ResourceKey("Descending")]
        Descending = 5
    }
}
