/*
 * Two-state visibility numbered from 1; the default value 0 matches neither member.
 */
namespace Elleza.IXRORIO.Core
{
    public enum ShowHideStatus
    {
        Show = 1,
        Hide = 2
    }
}
