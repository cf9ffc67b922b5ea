/*
 * Grouping for part counts: None is 0, per day is 1 and per hour is 2.
 */
namespace Elleza.IXRORIO.Core
{
    public enum PartCountsGroupBy
    {
        None = 0,
        PerDay = 1,
        PerHour = 2
    }
}
