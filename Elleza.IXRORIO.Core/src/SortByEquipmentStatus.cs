/*
 * Nine sort keys numbered 0 to 8 without gaps, with None as the default.
 */
namespace Elleza.IXRORIO.Core
{
    public enum SortByEquipmentStatus
    {
        None = 0,
        Equipment = 1,
        EquipmentGroup = 2,
        User = 3,
        UserGroup = 4,
        Cycle = 5,
        PlannedDowntime = 6,
        UnplannedDowntime = 7,
        UnknownDowntime = 8
    }
}
