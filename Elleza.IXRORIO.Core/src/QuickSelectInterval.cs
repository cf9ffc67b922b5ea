/*
 * Interval modes numbered 0 to 8. Rolling_Hours is 2 and Set_Interval is 3.
 */
namespace Elleza.IXRORIO.Core
{
    public enum QuickSelectInterval
    {
        None = 0,
        Current = 1,
        Rolling_Hours = 2,
        Set_Interval = 3,
        Hours = 4,
        Days = 5,
        Weeks = 6,
        Months = 7,
        Quarters = 8
    }
}
