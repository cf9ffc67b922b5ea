/*
 * Measure that a Pareto chart ranks by: time (1) or occurrences (2), with None at 0.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ParetoChartBy
    {
        None = 0,
        ByTime = 1,
        ByOccurrence = 2
    }
}
