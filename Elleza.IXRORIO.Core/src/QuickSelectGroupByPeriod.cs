/*
 * Period for grouping results, from Hours at 1 to Years at 6, with Shift at 7.
 */
namespace Elleza.IXRORIO.Core
{
    public enum QuickSelectGroupByPeriod
    {
        None = 0,
        Hours = 1,
        Days = 2,
        Weeks = 3,
        Months = 4,
        Quarters = 5,
        Years = 6,
        Shift = 7
    }
}
