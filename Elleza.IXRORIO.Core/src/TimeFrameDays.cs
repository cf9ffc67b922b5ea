/*
 * Sunday 0 to Saturday 6 match DayOfWeek numbering; None takes 7.
 */
namespace Elleza.IXRORIO.Core
{
    public enum TimeFrameDays
    {
        Sunday = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 3,
        Thursday = 4,
        Friday = 5,
        Saturday = 6,
        None = 7
    }
}
