/*
 * TMAC grid columns numbered 1 to 8, with no attributes attached to any member.
 */
namespace Elleza.IXRORIO.Core
{
    public enum RTVTMACColumns
    {
        Equipment = 1,
        Job = 2,
        Part_Id = 3,
        Expired_Tools = 4,
        Alarm_State = 5,
        Alarm_Duration = 6,
        Monitor_State = 7,
        Monitor_Duration = 8
    }
}
