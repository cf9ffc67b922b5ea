/*
 * Day within a month for recurrence: None is 0, First is 1 and Last is 2.
 */
namespace Elleza.IXRORIO.Core
{
    public enum RecurrenceInfoDayOfMonth
    {
        None = 0,
        First = 1,
        Last = 2
    }
}
