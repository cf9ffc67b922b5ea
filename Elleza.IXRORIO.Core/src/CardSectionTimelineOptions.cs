/*
 * Timeline options 1 and 2; a default zero names neither.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionTimelineOptions
    {
        Connectivity = 1,
        TimeScale = 2
    }
}
