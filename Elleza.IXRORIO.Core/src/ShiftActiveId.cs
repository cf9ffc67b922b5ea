/*
 * Shift-count choices numbered from 1, so None is 1, not 0.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ShiftActiveId
    {
        None = 1,
        Single = 2,
        Multiple = 3
    }
}
