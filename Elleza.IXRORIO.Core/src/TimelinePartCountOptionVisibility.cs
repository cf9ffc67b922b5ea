/*
 * Show is 1 and Hide 2, the reverse of TimelineFilterOptions.
 */
namespace Elleza.IXRORIO.Core
{
    public enum TimelinePartCountOptionVisibility
    {
        Show = 1,
        Hide = 2
    }
}
