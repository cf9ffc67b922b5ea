/*
 * Sunday is declared last yet is 0, matching DayOfWeek numbering.
 */
namespace Elleza.IXRORIO.Core
{
    public enum WeekDays
    {
        Monday = 1,
        Tuesday = 2,
        Wednesday = 3,
        Thursday = 4,
        Friday = 5,
        Saturday = 6,
        Sunday = 0
    }
}
