/*
 * Wide, narrow or hidden display, numbered 1 to 3, leaving 0 unnamed.
 */
namespace Elleza.IXRORIO.Core
{
    public enum TimelineOptionVisibility
    {
        Wide = 1,
        Narrow = 2,
        Hide = 3
    }
}
