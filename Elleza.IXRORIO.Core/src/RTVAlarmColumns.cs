
/*
 * Alarm grid columns numbered 1 to 9, each tagged with a ResourceKey string. Most keys are the
 * member name without underscores, but Equipment uses "EquipmentName".
 */
namespace Elleza.IXRORIO.Core
{
    public enum RTVAlarmColumns
    {
        [ResourceKey("EquipmentName")]
        Equipment = 1,
        [ResourceKey("AlarmType")]
        Alarm_Type = 2,
        [ResourceKey("AlarmCode")]
        Alarm_Code = 3,
        [ResourceKey("AlarmDescription")]
        Alarm_Description = 4,
        [ResourceKey("Duration")]
        Duration = 5,
        [ResourceKey("Quantity")]
        Quantity = 6,
        [ResourceKey("Sum")]
        Sum = 7,
        [ResourceKey("MTBF")]
        MTBF = 8,
        [ResourceKey("Average")]
        Average = 9
    }
}
