/*
 * Current period to select, from Shift at 0 to Year at 6. Shift is therefore the default value.
 */
namespace Elleza.IXRORIO.Core
{
    public enum QuickSelect_Current
    {
        Shift = 0,
        Hour = 1,
        Day = 2,
        Week = 3,
        Month = 4,
        Quarter = 5,
        Year = 6
    }
}
