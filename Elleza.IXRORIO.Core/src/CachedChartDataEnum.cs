/*
 * Numbers kinds of cached chart data: None is 0, the named kinds run 1 to 22 without gaps, and All
 * comes last at 23.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CachedChartDataEnum
    {
        None = 0,
        MostRecentEquipmentStatus = 1,
        MostRecentEquipmentStatusBefore48Hrs = 2,
        MostRecentEquipmentData = 3,
        PartCountsData = 4,
        TMACCurrentStatus = 5,
        OEEPerformanceAndQualityData = 6,
        OEEEquipmentTargetHistData = 7,
        OEEEquipmentIdealTimeHistData = 8,
        MostRecentPartStatusEventData = 9,
        PartStatusEventData = 10,
        PartCountEventData = 11,
        IdealTimeEventData = 12,
        AlarmEventData = 13,
        EquipmentCustomVariableData = 14,
        EquipmentCustomVariableEventData = 15,
        MostRecentPartNumberPerEquipmentData = 16,
        PartNumberPerEquipmentData = 17,
        Shift48HourData = 18,
        PPHDownTimeEventData = 19,
        CurrentPartStartPerEquipmentData = 20,
        ConnectivityEventData = 21,
        MostRecentUserEventPerEquipmentData = 22,
        /// <summary>
        /// All (23) is a member in its own right, not a combination of the others; the enum has no
        /// Flags attribute.
        /// </summary>
        All = 23
    }
}
