/*
 * Calendar months numbered 1 to 12, the same range as DateTime.Month, so an int in that range
 * casts straight to its member. The value 0 names no month.
 */
namespace Elleza.IXRORIO.Core
{
    public enum Month
    {
        January = 1,
        February = 2,
        March = 3,
        April = 4,
        May = 5,
        June = 6,
        July = 7,
        August = 8,
        September = 9,
        October = 10,
        November = 11,
        December = 12
    }
}
