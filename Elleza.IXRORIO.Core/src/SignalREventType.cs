/*
 * Ten event kinds numbered 0 to 9 without gaps; an unassigned field reads as Connectivity.
 */
namespace Elleza.IXRORIO.Core
{
    public enum SignalREventType
    {
        Connectivity = 0,
        EquipmentStatus = 1,
        EquipmentStatusNote = 2,
        CustomVariable = 3,
        AlarmStatus = 4,
        PartCount = 5,
        PartNumberStatus = 6,
        ProgramNumber = 7,
        UserEvent = 8,
        WorkOrderOperation = 9
    }
}
