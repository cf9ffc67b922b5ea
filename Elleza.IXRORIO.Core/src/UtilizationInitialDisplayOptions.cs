/*
 * Initial view choice numbered 1 and 2; value 0 is unnamed.
 */
namespace Elleza.IXRORIO.Core
{
    public enum UtilizationInitialDisplayOptions
    {
        CurrentShift = 1,
        PerHour = 2
    }
}
