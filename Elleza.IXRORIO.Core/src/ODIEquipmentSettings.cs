/*
 * Equipment setting keys numbered from 1. EfficiencyTarget is 4 here but 6 in
 * MetricTargetEquipmentSettings.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ODIEquipmentSettings
    {
        ODIUnknownDtTimeFrame = 1,
        ODIUnknownDtExludeLessThan = 2,
        ODINoteHistoryTimeFrame = 3,
        EfficiencyTarget = 4
    }
}
