/*
 * Display mode: current shift (1) or per hour (2). The value 0 names neither.
 */
namespace Elleza.IXRORIO.Core
{
    public enum PartsPerHourDisplayOptions
    {
        CurrentShift = 1,
        PerHour = 2
    }
}
