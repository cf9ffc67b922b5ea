/*
 * Implicit values None 0, Include 1 and Do_Not_Include 2, matching AverageTypes numerically.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CumulativeCutOffTypes
    {
        None, Include, Do_Not_Include
    }
}
