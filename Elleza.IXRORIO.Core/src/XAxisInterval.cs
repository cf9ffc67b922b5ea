/*
 * Axis interval units numbered 1 to 5, Calculated first; 0 is unnamed.
 */
namespace Elleza.IXRORIO.Core
{
    public enum XAxisInterval
    {
        Calculated = 1,
        Hours = 2,
        Days = 3,
        Weeks = 4,
        Months = 5
    }
}
