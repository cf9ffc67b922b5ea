/*
 * Numbers fourteen API kinds from 1 to 14 without gaps; no member takes 0, so a default APITypes
 * value names no kind and ToString gives "0".
 */
namespace Elleza.IXRORIO.Core
{
    public enum APITypes
    {
        EquipmentStatusGeneralCycle = 1,
        EquipmentStatusGeneral = 2,
        EquipmentStatusRawData = 3,
        EquipmentStatusTimelineDataGeneral = 4,
        EquipmentStatusTimelineDataSpecific = 5,
        RTVCurrentEquipmentStatusGeneral = 6,
        RTVCurrentEquipmentStatusSpecific = 7,
        RTVTrailingEquipmentStatusGeneral = 8,
        RTVTrailingEquipmentStatusSpecific = 9,
        RTVEquipmentStatusData = 10,
        RTVPartCountData = 11,
        PartCountsTotal = 12,
        PartCountGeneral = 13,
        OperationTime = 14
    }
}
